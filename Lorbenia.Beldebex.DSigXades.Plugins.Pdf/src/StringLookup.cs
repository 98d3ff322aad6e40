// Accessor of the plug-in's hidden string table. The table itself is not part of the sources, so
// no string is decoded here: every entry reads as an empty string.
namespace Lorbenia.Beldebex.DSigXades.Plugins
{
    internal static class StringLookup
    {
        internal static string LoadString(int id)
        {
            return string.Empty;
        }
    }
}
