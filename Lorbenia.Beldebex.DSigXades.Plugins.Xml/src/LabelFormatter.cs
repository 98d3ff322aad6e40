using System;

namespace Lorbenia.Beldebex.DSigXades.Plugins
{
    /// <summary>
    /// Texts of the visualizers in the language the host asks for. The plug-in carries no language
    /// table, so a text is shown as its key; the language only sets the culture of the text boxes.
    /// </summary>
    internal static class LabelFormatter
    {
        /// <summary>
        /// Languages the host hands over (LanguageReader.CurrentLanguage of the signer).
        /// </summary>
        internal enum SupportedLanguages { SK, EN, DE }

        internal static readonly SupportedLanguages DefaultLanguage = SupportedLanguages.SK;

        private static SupportedLanguages currentLanguage = DefaultLanguage;

        /// <summary>
        /// Parses the language code (case ignored); an empty or unknown code gives the default
        /// language and false.
        /// </summary>
        internal static bool ParseLanguage(string langCode, out SupportedLanguages language)
        {
            if (!string.IsNullOrWhiteSpace(langCode))
            {
                foreach (SupportedLanguages l in Enum.GetValues(typeof(SupportedLanguages)))
                {
                    if (string.Equals(langCode.Trim(), l.ToString(), StringComparison.OrdinalIgnoreCase))
                    {
                        language = l;
                        return true;
                    }
                }
            }

            language = DefaultLanguage;
            return false;
        }

        internal static bool GetSupportedLanguage(string langCode, out SupportedLanguages language)
        {
            return ParseLanguage(langCode, out language);
        }

        internal static void SetCurrentLanguage(SupportedLanguages language)
        {
            currentLanguage = language;
        }

        internal static void SwitchCulture(SupportedLanguages language)
        {
            SetCurrentLanguage(language);
        }

        /// <summary>
        /// Culture name of the current language (for XmlLanguage.GetLanguage).
        /// </summary>
        internal static string GetCurrentLanguage()
        {
            switch (currentLanguage)
            {
                case SupportedLanguages.EN: return "en-US";
                case SupportedLanguages.DE: return "de-DE";
                default: return "sk-SK";
            }
        }

        internal static string GetText(string key)
        {
            return key ?? string.Empty;
        }

        internal static string Translate(string key)
        {
            return GetText(key);
        }

        internal static string Format(string key)
        {
            return GetText(key);
        }

        internal static string GetLogForString(string key)
        {
            return GetText(key);
        }

        /// <summary>
        /// Accessor of the hidden string table: only compiles, hands back an empty string.
        /// </summary>
        internal static string al(string key)
        {
            return string.Empty;
        }
    }
}
