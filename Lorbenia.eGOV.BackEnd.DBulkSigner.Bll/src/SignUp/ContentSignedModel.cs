namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.SignUp
{
    /// <summary>
    /// Prípona výstupu podpísaného obsahu (vetva PAdES PDF/A s CAdES baseline LT).
    /// </summary>
    public static class ContentSignedModel
    {
        public const string Extension = ".pdf";
    }
}
