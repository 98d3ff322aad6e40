using System;

namespace Lorbenia.eDeskReader.Shared.Dol
{
    /// <summary>
    /// Hlavička správy zo zoznamu správ priečinka (EKS GetMessages / GetMessagesByFilter).
    /// </summary>
    public class MessageHeader
    {
        public long IdMessage { get; set; }

        public string MessageId { get; set; }

        public string CorrelationId { get; set; }

        public string Class { get; set; }

        public string Title { get; set; }

        public DateTime? DateDelivery { get; set; }

        public string Body { get; set; }

        /// <summary>
        /// Celá správa SKTalk ako XML text.
        /// </summary>
        public string SkTalk { get; set; }
    }

    /// <summary>
    /// Správa načítaná službou EKS (GetMessage); nesie tie isté údaje ako hlavička.
    /// </summary>
    public class Message : MessageHeader
    {
    }
}
