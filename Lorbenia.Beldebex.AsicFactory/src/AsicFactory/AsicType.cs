namespace Lorbenia.Beldebex.AsicFactory
{
    /// <summary>
    /// Typ ASiC kontajnera (ETSI EN 319 162); over COM and in JSON it travels as its int value.
    /// </summary>
    public enum AsicType
    {
        Unknown = 0,
        ASiC_S_CMS = 1,
        ASiC_E_CMS = 2,
        ASiC_S_XAdES = 3,
        ASiC_E_XAdES = 4,

        /// <summary>
        /// The spelling 010 uses for ASiC_E_XAdES.
        /// </summary>
        ASIC_E_XADES = ASiC_E_XAdES
    }
}
