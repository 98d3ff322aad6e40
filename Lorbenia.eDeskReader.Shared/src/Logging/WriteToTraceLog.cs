using System;
using Lorbenia.Logging;

namespace Lorbenia.eDeskReader.Shared.Logging
{
    /// <summary>
    /// Záznamy do technického logu (Lorbenia.Logging, sekcia traceLog v konfigurácii programu).
    /// </summary>
    public static class WriteToTraceLog
    {
        public static void Exception(Exception ex)
        {
            var entry = Logger.NewLogEntry(true);
            entry.Level = SeverityLevel.Error;
            entry.Message = ex.ToString();
            Logger.TraceLog.Write(entry);
        }
    }
}
