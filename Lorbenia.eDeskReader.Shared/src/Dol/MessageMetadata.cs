using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Lorbenia.eDeskReader.Shared.Dol
{
    /// <summary>
    /// Metadáta stiahnutej správy v úložisku SQLite (tabuľka MessageMetadata); kľúčom je id správy
    /// v eDesku.
    /// </summary>
    [Table("MessageMetadata")]
    public class MessageMetadata
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public long IdMessage { get; set; }

        public string MessageID { get; set; }

        public string CorrelationID { get; set; }

        public string Class { get; set; }

        public string Title { get; set; }

        /// <summary>
        /// Schránka (SenderID konfigurácie), do ktorej bola správa doručená.
        /// </summary>
        public string Recipient { get; set; }

        public string SenderSubjectID { get; set; }

        public string SenderFormattedName { get; set; }

        public DateTime? DeliveryDate { get; set; }

        public DateTime DownloadDate { get; set; }

        /// <summary>
        /// Cesta k uloženému súboru hlavičky správy (XML s prvkami Body a SkTalk).
        /// </summary>
        public string HeaderPath { get; set; }
    }
}
