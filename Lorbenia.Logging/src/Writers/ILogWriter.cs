using Lorbenia.Logging.Configuration;

namespace Lorbenia.Logging.Writers
{
    /// <summary>
    /// The interface to represent a log entry writer.
    /// </summary>
    public interface ILogWriter
    {
        /// <summary>
        /// The log entry to be logged.
        /// </summary>
        /// <param name="logEntry">The log entry transferred.</param>
        void Write(LogEntry logEntry);
    }
}
