/*
 * Configuration view that exposes only the application name string.
 */
namespace Lorbenia.Logging.Configuration
{
    public interface ICommonLoggingSection
    {
        string Application { get; }
    }
}
