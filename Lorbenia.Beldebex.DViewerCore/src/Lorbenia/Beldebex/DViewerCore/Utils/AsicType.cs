namespace Lorbenia.Beldebex.DViewerCore.Utils
{
    /// <summary>
    /// Typ ASiC kontajnera (ETSI EN 319 162); the values are those of the AsicFactory library.
    /// </summary>
    public enum AsicType
    {
        Unknown = 0,
        ASiC_S_CMS = 1,
        ASiC_E_CMS = 2,
        ASiC_S_XAdES = 3,
        ASiC_E_XAdES = 4
    }
}
