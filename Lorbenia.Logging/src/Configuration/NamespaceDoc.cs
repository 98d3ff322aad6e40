/*
 * Empty internal class; it declares no members and does nothing.
 */
namespace Lorbenia.Logging.Configuration
{
    internal class NamespaceDoc
    {
    }
}
