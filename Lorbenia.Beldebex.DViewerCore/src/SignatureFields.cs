/// <summary>
/// Holds six descriptive text values for a signature: title, author, description, version, location
/// and notes. Each one has a get and set pair, except Description, which is a property. Values
/// start null and nothing validates them.
/// </summary>
internal sealed class SignatureFields {
    private string title;
    private string author;
    private string description;
    private string version;
    private string location;
    private string notes;
    public SignatureFields() {
    }
    /// <summary>
    /// Sets only title, version and location and leaves author, description and notes null. Its
    /// parameter order differs from the six-argument form, which takes author before title.
    /// </summary>
    internal SignatureFields(string title, string version, string location) {
        author = null;
        this.title = title;
        description = null;
        this.version = version;
        this.location = location;
        notes = null;
    }
    /// <summary>
    /// Stores all six values as given; null is allowed for any of them.
    /// </summary>
    internal SignatureFields(string author, string title, string description, string version, string location, string notes) {
        this.author = author;
        this.title = title;
        this.description = description;
        this.version = version;
        this.location = location;
        this.notes = notes;
    }
    public string GetTitle() {
        return title;
    }
    public void SetTitle(string value) {
        title = value;
    }
    public string GetAuthor() {
        return author;
    }
    public void SetAuthor(string value) {
        author = value;
    }
    public string Description {
        get {
            return description;
        }
        set {
            description = value;
        }
    }
    public string GetVersion() {
        return version;
    }
    public void SetVersion(string value) {
        version = value;
    }
    public string GetLocation() {
        return location;
    }
    public void SetLocation(string value) {
        location = value;
    }
    public string GetNotes() {
        return notes;
    }
    public void SetNotes(string value) {
        notes = value;
    }
}
