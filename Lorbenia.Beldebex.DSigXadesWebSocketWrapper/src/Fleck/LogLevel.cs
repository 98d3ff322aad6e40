/*
 * Four log severities, ordered from Debug up to Error.
 */
namespace Lorbenia.Beldebex.Fleck
{
    internal enum LogLevel
    {
        Debug,
        Info,
        Warn,
        Error
    }
}
