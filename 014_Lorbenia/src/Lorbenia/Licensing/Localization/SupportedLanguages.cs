namespace Lorbenia.Licensing.Localization
{
    /// <summary>
    /// The explicit values fix the numbering, so keep them if the values are stored or compared as
    /// numbers.
    /// </summary>
    public enum SupportedLanguages
    {
        SK = 0,
        EN = 1,
        DE = 2,
    }
}
