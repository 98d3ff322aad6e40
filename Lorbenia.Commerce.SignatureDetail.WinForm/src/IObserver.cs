namespace Lorbenia.Commerce.SignatureDetail.WinForm
{
    /// <summary>
    /// Specifies the interface for the observer.
    /// </summary>
    public interface IObserver
    {
        /// <summary>
        /// Attach to be notified of updates that happen on the ISubject.
        /// </summary>
        /// <param name="obj">ISubject parameter.</param>
        void Update(object obj);
        
        /// <summary>
        /// Attach to be notified of updates that happen on the ISubject.
        /// </summary>
        /// <param name="obj">ISubject parameter.</param>
        /// <param name="customXSLT">XSLT used to transform XML documents to HTML.</param>
        void Update(object obj, string customXSLT);

        /// <summary>
        /// Clears the data content for the visualizer.
        /// </summary>
        void Clear();
    }
}
