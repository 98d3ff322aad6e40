/// <summary>
/// Accessor of the hidden resource table behind FileDownloader's error texts. The table is not
/// part of the sources, so each text is empty; nothing is decoded here.
/// </summary>
internal static class Resource_v4
{
    internal static string Localized3 => string.Empty;
    internal static string Localized28 => string.Empty;
    internal static string Localized29 => string.Empty;
}
