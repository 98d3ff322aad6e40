namespace Lorbenia.eDesk.Tools.Dol
{
    /// <summary>
    /// Načítaná správa: jej metadáta, telo a obálka MessageContainer pre prehliadač.
    /// </summary>
    public class MessageDetail
    {
        public BrowseMessageMetadataItem MessageMetadata { get; set; }

        public string Body { get; set; }

        public string MessageContainer { get; set; }
    }
}
