namespace Lorbenia.eDesk.Bulk.Sender.App
{
    /// <summary>
    /// Pages of the main window; BaseWindowPageViewModel.CurrentPage starts at Main.
    /// </summary>
    public enum ApplicationPage
    {
        Main = 0
    }
}
