using System;
using System.Xml.Serialization;

namespace Lorbenia.eDeskReader.Shared.Dol
{
    /// <summary>
    /// Formulár ED.DeliveryReportAuthorization: prevzatie doručenky k správe MessageID.
    /// </summary>
    [XmlRoot("DeliveryReportAuthorization", Namespace = "http://schemas.gov.sk/form/ED.DeliveryReportAuthorization/1.0")]
    public class DeliveryReportAuthorization
    {
        public string MessageID { get; set; }

        public string ActorID { get; set; }

        public string SubjectID { get; set; }

        /// <summary>
        /// XmlSerializer writes an offset, "Z" or nothing, depending on the value's DateTimeKind.
        /// </summary>
        public DateTime Authorized { get; set; }
    }
}
