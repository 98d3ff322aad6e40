/*
 * Empty internal class with no members or behavior.
 */
namespace Lorbenia.Logging.Common.Wcf
{
    internal class NamespaceDoc
    {
    }
}
