namespace Lorbenia.eDesk.Tools.Inf
{
    /// <summary>
    /// Interaface for View which is primary focus
    /// </summary>
    public interface IClosableView
    {
        /// <summary>
        /// Determines whether this view can be closed.
        /// </summary>
        /// <returns></returns>
        bool CanBeClosed();
    }
}
