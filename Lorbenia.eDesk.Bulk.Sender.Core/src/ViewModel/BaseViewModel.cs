using System.ComponentModel;

namespace Lorbenia.eDesk.Bulk.Sender.Core.ViewModel
{
    /// <summary>
    /// Base of the view models: change notification and the licence warning every page shows.
    /// </summary>
    public abstract class BaseViewModel : INotifyPropertyChanged
    {
        private bool _showLicenseInfo;
        private string _licenseWarningText;

        public event PropertyChangedEventHandler PropertyChanged;

        public bool ShowLicenseInfo
        {
            get => _showLicenseInfo;
            set
            {
                // An equal value raises no PropertyChanged, so a binding that writes back the same
                // value does not trigger another round.
                if (_showLicenseInfo == value)
                    return;
                _showLicenseInfo = value;
                OnPropertyChanged(nameof(ShowLicenseInfo));
            }
        }

        public string LicenseWarningText
        {
            get => _licenseWarningText;
            set
            {
                // Treats two nulls as equal and compares ordinally.
                if (string.Equals(_licenseWarningText, value))
                    return;
                _licenseWarningText = value;
                OnPropertyChanged(nameof(LicenseWarningText));
            }
        }

        protected void OnPropertyChanged(string propertyName)
        {
            // The handler is read once, so unsubscribing at that moment cannot cause a null call.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
