// The accessor half of the hidden-string table. The strings themselves are not part of this code
// base (the decryptor in StringResources.cs is out of the build): each accessor only compiles and
// gives an empty string.
internal static partial class StringResources
{
	internal static string frz(int id)
	{
		return string.Empty;
	}

	internal static string iq(int id)
	{
		return string.Empty;
	}

	internal static string Get(int id)
	{
		return string.Empty;
	}

	internal static string GetString(int id)
	{
		return string.Empty;
	}

	internal static string ResolveString(int id)
	{
		return string.Empty;
	}
}

// The hidden-string table of the WPF detail views (ViewerControls): its strings are not part of
// this code base either, so each accessor only compiles and gives an empty string.
internal static class StringTable
{
	internal static string frz(int id)
	{
		return string.Empty;
	}

	internal static string Get(int id)
	{
		return string.Empty;
	}
}
