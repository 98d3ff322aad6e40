namespace Lorbenia.Commerce.SignatureDetail.WinForm.DataVisualizer
{
    /// <summary>
    /// Specifies the interface for the data visualizer.
    /// </summary>
    public interface IDataVisualizer
    {
        /// <summary>
        /// Visualizes the contents of signedDoc.
        /// </summary>
        /// <param name="signedDoc">Signed documnet to visualize.</param>
        /// <param name="documentData">Ref parameter for document data.</param>
        VisualizerOutput GetData(BOC.Document signedDoc, ref string documentData);
    }
}
