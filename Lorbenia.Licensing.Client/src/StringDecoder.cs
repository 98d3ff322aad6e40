/// <summary>
/// Accessor of the part's hidden-string table. The table is not in the sources, so every lookup
/// gives an empty string.
/// </summary>
internal static class StringDecoder
{
    public static string ResolveString(int id)
    {
        return string.Empty;
    }
}
