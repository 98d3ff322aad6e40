namespace Lorbenia.Commerce.SignatureDetail.WinForm.DataVisualizer
{
    /// <summary>
    /// Creates a temporary file with the content the given object.
    /// </summary>
    public class OtherTypesVisualizer : IDataVisualizer
    {
        /// <summary>
        /// Handles the creation of a temporary object of a given non-visualizable document type, for example an image.
        /// </summary>
        public VisualizerOutput GetData(BOC.Document signedDoc, ref string documentData)
        {
            // An existing path is used as is; only documents without a path are written to a
            // temporary file, so the returned path always points to a file.
            string documentPath = signedDoc.Path ?? Tools.SaveContentToTemp(signedDoc);
            VisualizerOutput output = new VisualizerOutput
            {
                DocumentPath = documentPath,
                Success = true
            };
            return output;
        }
    }
}
