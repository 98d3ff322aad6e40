/// <summary>
/// Accessor of the table that hides this program's own strings (labels, control and resource names).
/// The table and its decoder are not part of the sources, so every id gives an empty string; nothing
/// is decoded here.
/// </summary>
internal static class ResourceStrings
{
    internal static string ResolveString(int id)
    {
        return string.Empty;
    }
}
