/// <summary>
/// Holds one connection's address, enabled flag and description. The constructor overwrites the
/// empty-string initializers with its arguments, null included, and the accessors change them
/// afterwards.
/// </summary>
public sealed class ConnectionInfo
{
	private bool isEnabled;

	private string address = string.Empty;

	private string description = string.Empty;

	public ConnectionInfo(string address, bool isEnabled, string description)
	{
		this.address = address;
		this.isEnabled = isEnabled;
		SetDescription(description);
	}

	public string GetAddress()
	{
		return address;
	}

	public void SetAddress(string value)
	{
		address = value;
	}

	public bool GetIsEnabled()
	{
		return isEnabled;
	}

	public void SetIsEnabled(bool value)
	{
		isEnabled = value;
	}

	public string GetDescription()
	{
		return description;
	}

	public void SetDescription(string value)
	{
		description = value;
	}
}
