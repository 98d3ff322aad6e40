namespace Lorbenia.Beldebex.DViewerCore.Utils
{
    /// <summary>
    /// Druh spravy. Values are compared by rank, so keep this ascending order with no gaps.
    /// </summary>
    public enum MessageType
    {
        Info = 0,
        Warning = 1,
        Error = 2,
    }
}
