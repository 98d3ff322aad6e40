using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Lorbenia.eDeskReader.Shared.Dol.Settings
{
    /// <summary>
    /// Nastavenia jednej schránky: identifikátor schránky, autentifikačný certifikát, adresár pre
    /// stiahnuté správy a profily spúšťania sťahovania a prevzatia doručeniek.
    /// </summary>
    public class SingleEDeskConfiguration : INotifyPropertyChanged
    {
        private string _senderID;
        private string _serialNumber;
        private string _outputFolder;
        private bool _deleteSavedMessages;
        /// <summary>
        /// These defaults apply to new instances. The date is taken when the object is created, so
        /// a deserialized file without that element gets the day it was loaded.
        /// </summary>
        private bool _downloadAllMessages = true;
        private DateTime _downloadMessagesFromDate = DateTime.Today;

        /// <summary>
        /// SenderID is also the combo's display text in MainForm, where the placeholder item uses
        /// it too.
        /// </summary>
        public string SenderID { get { return _senderID; } set { SetField(ref _senderID, value); } }

        /// <summary>
        /// Sériové číslo autentifikačného certifikátu v úložisku LocalMachine\My.
        /// </summary>
        public string SerialNumber { get { return _serialNumber; } set { SetField(ref _serialNumber, value); } }

        public string OutputFolder { get { return _outputFolder; } set { SetField(ref _outputFolder, value); } }

        public bool DeleteSavedMessages { get { return _deleteSavedMessages; } set { SetField(ref _deleteSavedMessages, value); } }

        public bool DownloadAllMessages { get { return _downloadAllMessages; } set { SetField(ref _downloadAllMessages, value); } }

        public DateTime DownloadMessagesFromDate { get { return _downloadMessagesFromDate; } set { SetField(ref _downloadMessagesFromDate, value); } }

        /// <summary>
        /// Each instance gets its own Monday-to-Sunday list with every day disabled.
        /// </summary>
        public List<DayConfiguration> DownloadMessagesConfiguration { get; set; } = DayConfiguration.CreateWeek();

        public List<DayConfiguration> AuthorizeDeliveryNotificationConfiguration { get; set; } = DayConfiguration.CreateWeek();

        public event PropertyChangedEventHandler PropertyChanged;

        private void SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            // Static Equals also handles null values. An unchanged value raises no event, so
            // two-way bindings do not loop.
            if (Equals(field, value))
            {
                return;
            }
            field = value;
            // CallerMemberName fills in the calling property, for example "OutputFolder" from that
            // setter.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
