/// <summary>
/// Accessor of the program's hidden-string table, which is not part of the source: every entry
/// resolves to an empty string. The message classes only pass these to PropertyChanged.
/// </summary>
internal static class StringResolver
{
	internal static string ResolveString(int id)
	{
		return string.Empty;
	}
}
