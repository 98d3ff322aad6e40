/// <summary>
/// One entry of a certificate provider: a value (a certificate file or library path) and the type it is given for.
/// Providers reads and writes the entries of ConfigGroup and LocalizedResource through it.
/// </summary>
internal sealed class ProviderRule
{
	private string typeDef;

	private string value;

	public string GetTypeDef()
	{
		return typeDef;
	}

	public void SetTypeDef(string value)
	{
		typeDef = value;
	}

	public string GetValue()
	{
		return value;
	}

	public void SetValue(string value)
	{
		this.value = value;
	}
}
