using log4net;

namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Bll
{
    /// <summary>
    /// Spoločný logger knižnice a klienta DBulkSigner (log4net, konfiguruje ho hostiteľský program).
    /// </summary>
    public static class DBulkSignerLogger
    {
        public static readonly ILog logger = LogManager.GetLogger("DBulkSigner");
    }
}
