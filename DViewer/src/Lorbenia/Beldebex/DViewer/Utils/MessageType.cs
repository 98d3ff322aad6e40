namespace Lorbenia.Beldebex.DViewer.Utils
{
    /// <summary>
    /// !!! Ne menit poradi hodnot a nedavat mezi ne napr. prazdnou hodnotu, pac se provadi comparace!
    /// </summary>
    public enum MessageType
    {
        /// <summary>
        /// Values are compared by rank, so keep this ascending order with no gaps.
        /// </summary>
        Info = 0,
        Warning = 1,
        Error = 2,
    }
}
