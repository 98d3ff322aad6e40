namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.Version
{
    /// <summary>
    /// Interface IVersionValidator
    /// </summary>
    public interface IVersionValidator
    {
        (bool isNewVersionAvailable, string url) CheckForLatestVersion(string currentVersion);
    }
}
