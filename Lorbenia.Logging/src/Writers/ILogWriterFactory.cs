/*
 * Hands out log writers, either built from a LoggingSection or for trace and business logging.
 */
using Lorbenia.Logging.Common;
using Lorbenia.Logging.Configuration;

namespace Lorbenia.Logging.Writers
{
    public interface ILogWriterFactory
    {
        ILogWriter GetLogWriter(LoggingSection configSection);

        ILogWriter GetTraceLogWriter();

        ILogWriter GetBusinessLogWriter();
    }
}
