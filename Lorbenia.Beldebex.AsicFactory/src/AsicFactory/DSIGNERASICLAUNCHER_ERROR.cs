namespace Lorbenia.Beldebex.AsicFactory
{
    /// <summary>
    /// Result codes of the AsicFactory operations (0=successful operation, 11=different data files
    /// with the same path, 101=unexpected error, 102=when initialization failed, 103=illegal
    /// operation type).
    /// </summary>
    public static class DSIGNERASICLAUNCHER_ERROR
    {
        public const int DSIGNERASICLAUNCHER_OK = 0;
        public const int DSIGNERASICLAUNCHER_ERROR_GENERIC = 11;
        public const int DSIGNERASICLAUNCHER_ERROR_INTERNAL_ERROR = 101;
        public const int DSIGNERASICLAUNCHER_ERROR_INVALID_STATE = 102;
        public const int DSIGNERASICLAUNCHER_ERROR_INVALID_OPERATION = 103;
    }
}
