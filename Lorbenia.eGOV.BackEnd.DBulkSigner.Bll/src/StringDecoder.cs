/// <summary>
/// Accessor of the table that hides this library's own strings. The table and its decoder are not
/// part of the sources, so every id gives an empty string; nothing is decoded here.
/// </summary>
internal static class StringDecoder
{
    internal static string GetString(int id)
    {
        return string.Empty;
    }
}
