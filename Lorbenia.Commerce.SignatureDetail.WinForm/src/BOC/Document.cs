using System.Collections.Generic;

namespace Lorbenia.Commerce.SignatureDetail.BOC
{
    /// <summary>
    /// One signed document (data object) of a signed file, with the signatures that cover it.
    /// Data holds the text of a document embedded as text; ByteData always holds its bytes.
    /// </summary>
    public class Document
    {
        public string ID { get; set; }
        public string Description { get; set; }
        public string MimeType { get; set; }
        public string Data { get; set; }
        public byte[] ByteData { get; set; }
        public string Path { get; set; }
        public string ObjectIdentifier { get; set; }
        public List<Signature> Signatures { get; } = new List<Signature>();
    }
}
