namespace Lorbenia.Kep.DSigner.Pdf
{
    /// <summary>
    /// PDF/A conformance 
    /// </summary>
    public enum RequiredConformanceLevel
    {
        /// <summary>
        /// Ordered by PDF/A part, then by level letter. e_None is zero, the enum default.
        /// </summary>
        e_None = 0,
        e_Level1A = 1,
        e_Level1B = 2,
        e_Level2A = 3,
        e_Level2B = 4,
        e_Level2U = 5,
        e_Level3A = 6,
        e_Level3B = 7,
        e_Level3U = 8,

        // Names used by the callers.
        A = e_Level1A,
        B = e_Level1B,
        U = e_Level2U,
        PDFA_1B = e_Level1B
    }
}
