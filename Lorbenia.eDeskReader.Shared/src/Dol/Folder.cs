namespace Lorbenia.eDeskReader.Shared.Dol
{
    /// <summary>
    /// Priečinok eDesku, ako ho vráti služba EKS (GetFolders).
    /// </summary>
    public class Folder
    {
        public int IdFolder { get; set; }

        public int? IdFolderParent { get; set; }

        public string Name { get; set; }

        public bool SystemFolder { get; set; }
    }
}
