using System.IO;
using System.Text;

/// <summary>
/// SizeFormatter members under the names their callers use.
/// </summary>
internal static partial class SizeFormatter
{
    /// <summary>
    /// The text as a UTF-8 stream positioned at its start.
    /// </summary>
    public static Stream ToStream(string text)
    {
        return new MemoryStream(Encoding.UTF8.GetBytes(text));
    }
}

/// <summary>
/// Folders the viewer reads its catalogs from.
/// </summary>
internal static class AppDirectories
{
    /// <summary>
    /// The visualization folder (Lorbenia.Beldebex.DViewerCore.AppEnviroment.VisualizationsPath).
    /// </summary>
    public static string rys()
    {
        return Lorbenia.Beldebex.DViewerCore.AppEnviroment.VisualizationsPath;
    }
}
