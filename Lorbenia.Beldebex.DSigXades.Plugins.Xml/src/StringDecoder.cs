// Accessors of the plug-in's hidden string table. The table itself is not part of the sources: the
// accessors only make the callers compile and hand back an empty string; nothing is decoded.
namespace Lorbenia.Beldebex.DSigXades.Plugins
{
    internal static class StringDecoder
    {
        internal static string Decode(int id)
        {
            return string.Empty;
        }

        internal static string bh(int id)
        {
            return string.Empty;
        }
    }
}
