namespace Lorbenia.Commerce.SignatureDetail.WinForm.DataVisualizer
{
    /// <summary>
    /// Contains data post-processed by the visualizers and manipulated into a more manageable form.
    /// </summary>
    public class VisualizerOutput
    {

        /// <summary>
        /// Holds text or HTML for display.
        /// </summary>
        public string DocumentData { get; set; }
        public byte[] DocumentByteData { get; set; }
        /// <summary>
        /// Set only by visualizers that show content from a file.
        /// </summary>
        public string DocumentPath { get; set; }
        public bool Success { get; set; }
    }
}
