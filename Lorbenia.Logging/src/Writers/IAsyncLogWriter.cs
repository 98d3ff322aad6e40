/*
 * Asynchronous counterpart of ILogWriter that returns a task for each written entry.
 */
using System.Threading.Tasks;

namespace Lorbenia.Logging.Writers
{
    public interface IAsyncLogWriter
    {
        Task WriteAsync(LogEntry logEntry);
    }
}
