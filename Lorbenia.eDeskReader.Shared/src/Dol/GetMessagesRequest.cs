namespace Lorbenia.eDeskReader.Shared.Dol
{
    /// <summary>
    /// Požiadavka na jednu stránku správ priečinka; CurrentPage sa čísluje od 1.
    /// </summary>
    public class GetMessagesRequest
    {
        public int IdFolder { get; set; }

        public int PageSize { get; set; }

        public int CurrentPage { get; set; }
    }
}
