namespace Lorbenia.Beldebex.DSigXades.Plugins
{
    /// <summary>
    /// PDF/A level a PDF object must meet. The values are the numbers the bridges receive
    /// (0 and 1 for PDF/A-1, 3 to 8 for PDF/A-2 and -3, anything else none).
    /// </summary>
    public enum RequiredConformanceLevel
    {
        e_Level1A = 0,
        e_Level1B = 1,
        e_None = 2,
        e_Level2A = 3,
        e_Level2B = 4,
        e_Level2U = 5,
        e_Level3A = 6,
        e_Level3B = 7,
        e_Level3U = 8
    }
}
