namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.Common
{
    /// <summary>
    /// Posledný segment namespace XAdES BELDEBEX podpisu, ktorý zodpovedá profilu podpisu
    /// (Extender: xades_beldebex/v1.0, v1.1, v2.0).
    /// </summary>
    public static class NextUpdateDeis
    {
        public const string Value10 = "v1.0";
        public const string Value11 = "v1.1";
        public const string Value20 = "v2.0";
    }
}
