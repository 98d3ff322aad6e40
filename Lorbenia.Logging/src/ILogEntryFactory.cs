/*
 * Creates log entries, with an overload that chooses whether to include stack information.
 */
namespace Lorbenia.Logging
{
    public interface ILogEntryFactory
    {
        LogEntry NewLogEntry();

        LogEntry NewLogEntry(bool includeStack);
    }
}
