using System;

namespace Lorbenia.Beldebex.DSigXades.Plugins
{
    /// <summary>
    /// Language of the visualizers: SetData hands the host's language code here, the visualizers
    /// read their tooltips and log texts from here.
    /// </summary>
    internal static class LocalizationSettings
    {
        internal enum SupportedLanguages { SK, EN, DE }

        /// <summary>
        /// Parses SK, EN or DE in any case. Anything else gives SK and false.
        /// </summary>
        internal static bool TryParseLanguage(string langCode, out SupportedLanguages language)
        {
            foreach (SupportedLanguages l in Enum.GetValues(typeof(SupportedLanguages)))
            {
                if (string.Equals(l.ToString(), (langCode ?? string.Empty).Trim(), StringComparison.OrdinalIgnoreCase))
                {
                    language = l;
                    return true;
                }
            }

            language = SupportedLanguages.SK;
            return false;
        }

        /// <summary>
        /// The plug-in ships no language tables, so there is nothing to load.
        /// </summary>
        internal static void LoadResources(SupportedLanguages language)
        {
        }

        /// <summary>
        /// With no language tables, a text is shown under its key.
        /// </summary>
        internal static string GetText(string key)
        {
            return key;
        }
    }
}
