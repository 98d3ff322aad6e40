namespace Lorbenia.eDesk.Bulk.Sender.Core.Version
{
    /// <summary>
    /// Interface IVersionValidator
    /// </summary>
    public interface IVersionValidator
    {
        (bool hasNewestVersion, string downloadUrl) CheckForLatestVersion(string currentVersion);
    }
}
