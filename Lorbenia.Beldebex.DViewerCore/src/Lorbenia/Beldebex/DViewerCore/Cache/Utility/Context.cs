/*
 * Holds one process-wide connection string, shared through a settable static property.
 */
namespace Lorbenia.Beldebex.DViewerCore.Cache.Utility
{
    internal static class Context
    {
        public static string ConnectionString { get; set; }
    }
}
