/// <summary>
/// Pairs a key with a display name; ToString returns the display name, so a list control bound to
/// these entries shows that name.
/// </summary>
public sealed class ListEntry
{
    private string key;
    private string displayName;

    public ListEntry()
    {
    }

    public string GetKey()
    {
        return key;
    }

    public void SetKey(string value)
    {
        key = value;
    }

    public string GetDisplayName()
    {
        return displayName;
    }

    public void SetDisplayName(string value)
    {
        displayName = value;
    }

    public override string ToString()
    {
        return GetDisplayName();
    }
}
