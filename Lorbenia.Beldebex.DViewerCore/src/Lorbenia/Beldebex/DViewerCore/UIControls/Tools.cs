namespace Lorbenia.Beldebex.DViewerCore.UIControls
{
    /// <summary>
    /// The WinForms controls call Tools by its short name, which from here would reach the WPF
    /// DViewerCore.Tools first; this points them at the WinForms half in Utils.
    /// </summary>
    internal class Tools : Utils.Tools
    {
    }
}
