using System;

namespace Lorbenia.Beldebex.DViewerCore.Utils
{
    /// <summary>
    /// Logger, ktory vracia LoggerFactory (FileLogger, StdErrLogger).
    /// </summary>
    public interface ILogger
    {
        void Error(string message, Exception e = null);

        void Warn(string message, Exception e = null);

        void Info(string message);
    }
}
