using System;

namespace Lorbenia.eDesk.Tools.Dol
{
    /// <summary>
    /// Riadok zoznamu stiahnutých správ.
    /// </summary>
    public class BrowseMessageMetadataItem
    {
        public long IdMessage { get; set; }

        public string MessageID { get; set; }

        public string CorrelationID { get; set; }

        public string Class { get; set; }

        public string Title { get; set; }

        public string Recipient { get; set; }

        public string SenderSubjectID { get; set; }

        public string SenderFormattedName { get; set; }

        /// <summary>
        /// The delivery date may be missing, unlike the non-nullable DownloadDate.
        /// </summary>
        public DateTime? DeliveryDate { get; set; }

        public DateTime DownloadDate { get; set; }

        public string HeaderPath { get; set; }
    }
}
