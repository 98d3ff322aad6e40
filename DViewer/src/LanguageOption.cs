/// <summary>
/// Pairs a supported language with its display name. ToString returns that name, so a list control
/// shows it, and it returns null until SetDisplayName is called.
/// </summary>
public sealed class LanguageOption
{
    private Localization.SupportedLanguages language;

    private string displayName;

    public LanguageOption()
    {
    }

    internal Localization.SupportedLanguages GetLanguage()
    {
        return this.language;
    }

    internal void SetLanguage(Localization.SupportedLanguages value)
    {
        this.language = value;
    }

    public string GetDisplayName()
    {
        return this.displayName;
    }

    public void SetDisplayName(string value)
    {
        this.displayName = value;
    }

    public override string ToString()
    {
        return this.GetDisplayName();
    }
}
