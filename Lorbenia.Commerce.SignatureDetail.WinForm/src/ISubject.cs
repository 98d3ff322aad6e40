namespace Lorbenia.Commerce.SignatureDetail.WinForm
{
    /// <summary>
    /// Specifies the interface for the subject.
    /// </summary>
    public interface ISubject
    {
        /// <summary>
        /// Attaches an observer to the subject.
        /// </summary>
        /// <param name="observer">Observer assigned to notify.</param>
        void Attach(IObserver observer);

        /// <summary>
        /// Detaches an observer from the subject.
        /// </summary>
        /// <param name="observer">Observer detaches to stop recieving the notifications.</param>
        void Detach(IObserver observer);

        /// <summary>
        /// Notify all attached observers of a change that occured on the ISubject.
        /// </summary>
        /// <param name="obj">ISubject the parameters change.</param>
        void Notify(object obj);
    }
}
