using System.Collections.Generic;

namespace Lorbenia.Commerce.SignatureDetail.BOC
{
    /// <summary>
    /// The signed documents of a file, or the reasons why its signatures could not be read.
    /// </summary>
    public class SignatureDescription
    {
        public List<string> Errors { get; } = new List<string>();
        public List<Document> SignedDocuments { get; } = new List<Document>();
    }
}
