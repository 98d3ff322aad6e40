namespace Lorbenia.Beldebex.DSigXades.Plugins
{
    /// <summary>
    /// Data object of any file type for the XAdES-BP signer, made by AnyObjectBpPlugin.CreateObject
    /// and processed by AnyObjectBpMain; ObjectId is the file name in the container.
    /// </summary>
    public class AnyObjectBpObject
    {
        public AnyObjectBpObject(string objectId, string objectDescription, string sourceBase64, string objectFormatIdentifier, string mimeType, string referenceId)
        {
            ObjectId = objectId;
            ObjectDescription = objectDescription;
            SourceBase64 = sourceBase64;
            ObjectFormatIdentifier = objectFormatIdentifier;
            MimeType = mimeType;
            ReferenceId = referenceId;
        }

        public string ObjectId { get; }

        public string ObjectDescription { get; }

        public string SourceBase64 { get; }

        public string ObjectFormatIdentifier { get; }

        public string MimeType { get; }

        public string ReferenceId { get; }
    }
}
