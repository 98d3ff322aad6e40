using System.Text;

namespace Lorbenia.Commerce.SignatureDetail.WinForm.DataVisualizer
{
    /// <summary>
    /// Converts document content given in base64 or as byte array to plain text.
    /// </summary>
    public class TXTVisualizer : IDataVisualizer
    {
        /// <summary>
        /// Handles the transformation of the given document into plain text.
        /// </summary>
        public VisualizerOutput GetData(BOC.Document signedDoc, ref string documentData)
        {
            // Text content takes precedence; bytes are decoded as UTF-8 only when Data is null or
            // empty.
            string _documentData = string.IsNullOrEmpty(signedDoc.Data) ? System.Text.Encoding.UTF8.GetString(signedDoc.ByteData) : signedDoc.Data;
            // The ref argument receives the same text that is returned in the output.
            documentData = _documentData;
            VisualizerOutput output = new VisualizerOutput
            {
                DocumentData = _documentData,
                Success = true
            };
            return output;
        }

    }
}
