using Lorbenia.Logging;

namespace Lorbenia.eDeskReader.Shared.Logging
{
    /// <summary>
    /// Záznamy do prevádzkového logu (Lorbenia.Logging, sekcia businessLog v konfigurácii programu).
    /// </summary>
    public static class WriteToBusinessLog
    {
        public static void UsingCachedToken()
        {
            Write("Používa sa uložený token.");
        }

        public static void TechnicalUserLoggedIn()
        {
            Write("Technický používateľ sa prihlásil.");
        }

        /// <summary>
        /// Only the file path is logged, never the token itself.
        /// </summary>
        public static void TokenSaved(string path)
        {
            Write("Token bol uložený do " + path);
        }

        /// <summary>
        /// All business entries go through here, so every one gets the same setup and the same
        /// target log.
        /// </summary>
        private static void Write(string message)
        {
            var entry = Logger.NewLogEntry();
            entry.Message = message;
            Logger.BusinessLog.Write(entry);
        }
    }
}
