namespace Lorbenia.Beldebex.DSigXades.Plugins
{
    /// <summary>
    /// PNG data object of the XAdES (non-BP) signer, made by PngPlugin.CreateObject and processed
    /// by PngMain.
    /// </summary>
    public class PngObject
    {
        public PngObject(string objectId, string objectDescription, string sourcePngBase64, string objectFormatIdentifier)
        {
            ObjectId = objectId;
            ObjectDescription = objectDescription;
            SourcePngBase64 = sourcePngBase64;
            ObjectFormatIdentifier = objectFormatIdentifier;
        }

        public string ObjectId { get; }

        public string ObjectDescription { get; }

        public string SourcePngBase64 { get; }

        public string ObjectFormatIdentifier { get; }
    }
}
