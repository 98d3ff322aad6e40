namespace Lorbenia.Commerce.SignatureDetail.WinForm.DataVisualizer
{
    /// <summary>
    /// Takes the base64 content given to the object and returns it as a byte array.
    /// 
    /// Leaves the visualization to be what it would normally be done with a base64 document.
    /// </summary>
    public class PDFVisualizer : IDataVisualizer
    {
        /// <summary>
        /// Handles the transformation of a given PDF document to a byte array.
        /// </summary>
        public VisualizerOutput GetData(BOC.Document signedDoc, ref string documentData)
        {
            // The bytes are passed through untouched; no decoding or validation happens here, so
            // Success is true even for empty or malformed content.
            VisualizerOutput output = new VisualizerOutput
            {
                DocumentByteData = signedDoc.ByteData,
                Success = true
            };
            return output;
        }
    }
}
