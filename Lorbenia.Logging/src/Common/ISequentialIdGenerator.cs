/*
 * Contract for a source of new string identifiers, one per NewId call.
 */
namespace Lorbenia.Logging.Common
{
    public interface ISequentialIdGenerator
    {
        string NewId();
    }
}
