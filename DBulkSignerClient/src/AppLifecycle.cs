using System.Collections.Generic;

/// <summary>
/// The window titles: the program's name, followed by the title of the dialog opened last. A dialog
/// sets its title when it loads and releases it when it closes.
/// </summary>
internal static class AppLifecycle
{
    private const string ApplicationName = "D.Bulk Signer";
    private static readonly Stack<string> titles = new Stack<string>();

    internal static void SetFormTitle(string title)
    {
        titles.Push(title);
    }

    internal static string GetFormTitle()
    {
        return titles.Count == 0 ? ApplicationName : ApplicationName + " - " + titles.Peek();
    }

    internal static void Close()
    {
        if (titles.Count > 0)
        {
            titles.Pop();
        }
    }

    internal static void InitializeText(string title) { SetFormTitle(title); }
    internal static void SetApplicationName(string title) { SetFormTitle(title); }
    internal static void NotifyOpen(string title) { SetFormTitle(title); }

    internal static string NazovAplikacie() { return GetFormTitle(); }
    internal static string GetTitle() { return GetFormTitle(); }
    internal static string GetAssemblyVersion() { return GetFormTitle(); }

    internal static void UvolniNastavenia() { Close(); }
    internal static void ReleaseAssemblyVersion() { Close(); }
    internal static void NotifyClose() { Close(); }

    /// <summary>The main window: no dialog title is open.</summary>
    internal static void OnApplicationLoaded() { titles.Clear(); }
    internal static string GetApplicationName() { return ApplicationName; }
    internal static void OnApplicationClosed() { titles.Clear(); }
}
