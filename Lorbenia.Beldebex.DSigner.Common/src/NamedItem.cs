/// <summary>
/// Holds a key and a display label, each read and written through same-named method overloads;
/// ToString returns the label, so bound lists display it.
/// </summary>
internal sealed class NamedItem
{
    private string key;
    private string label;

    public NamedItem()
    {
    }

    public string Key()
    {
        return this.key;
    }

    public void Key(string _value)
    {
        this.key = _value;
    }

    public string Label()
    {
        return this.label;
    }

    public void Label(string _value)
    {
        this.label = _value;
    }

    public override string ToString()
    {
        return this.Label();
    }
}
