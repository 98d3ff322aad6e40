namespace Lorbenia.Beldebex.DSigXades.Plugins
{
    /// <summary>
    /// PNG data object of the XAdES-BP signer, made by PngBpPlugin.CreateObject and processed by
    /// PngBpMain; ObjectId is the file name in the container.
    /// </summary>
    public class PngBpObject
    {
        public PngBpObject(string objectId, string objectDescription, string sourcePngBase64, string objectFormatIdentifier, string referenceId)
        {
            ObjectId = objectId;
            ObjectDescription = objectDescription;
            SourcePngBase64 = sourcePngBase64;
            ObjectFormatIdentifier = objectFormatIdentifier;
            ReferenceId = referenceId;
        }

        public string ObjectId { get; }

        public string ObjectDescription { get; }

        public string SourcePngBase64 { get; }

        public string ObjectFormatIdentifier { get; }

        public string ReferenceId { get; }
    }
}
