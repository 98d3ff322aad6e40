/// <summary>
/// A name and its value, such as a signature property (product name and version) or a
/// certificate entry.
/// </summary>
internal sealed class NameValuePair {
    public NameValuePair(string name, string value) {
        Name = name;
        Value = value;
    }
    public string Name { get; }
    public string Value { get; }
}
