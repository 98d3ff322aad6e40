// The hidden-string tables of the WPF viewer (StringResources, ResourceStrings). Their strings and their decoder are
// not part of this code base: each accessor only compiles and gives an empty string.
internal static class StringResources
{
	internal static string iq(int id)
	{
		return string.Empty;
	}

	internal static string Get(int id)
	{
		return string.Empty;
	}
}

internal static class ResourceStrings
{
	internal static string Get(int id)
	{
		return string.Empty;
	}
}
