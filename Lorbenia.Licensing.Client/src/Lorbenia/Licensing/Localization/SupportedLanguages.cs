namespace Lorbenia.Licensing.Localization
{
    /// <summary>
    /// The explicit values fix the numbering, so keep them if the values are stored or compared as
    /// numbers.
    /// </summary>
    public enum SupportedLanguages
    {
        // Name used by callers for SK; declared first so that SK.ToString() stays "SK".
        slovak = SK,
        SK = 0,
        EN = 1,
        DE = 2,
    }
}
