using System;

namespace Lorbenia.eDesk.Tools.Dol
{
    /// <summary>
    /// Kritériá vyhľadávania v stiahnutých správach; prázdne kritérium sa nepoužije.
    /// </summary>
    public class BrowseMessagesCriteria
    {
        /// <summary>
        /// Trieda správy; "OTHER" znamená všetky okrem EGOV_DOCUMENT a ED_DELIVERY_REPORT.
        /// </summary>
        public string Class { get; set; }

        public string Recipient { get; set; }

        public string CorrelationID { get; set; }

        public string MessageID { get; set; }

        public string Subject { get; set; }

        public DateTime? DeliveredFrom { get; set; }

        public DateTime? DeliveredTo { get; set; }

        public DateTime? DownloadedFrom { get; set; }

        public DateTime? DownloadedTo { get; set; }
    }
}
