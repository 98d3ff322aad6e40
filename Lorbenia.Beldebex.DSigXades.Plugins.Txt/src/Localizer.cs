using System;

namespace Lorbenia.Beldebex.DSigXades.Plugins {
  /// <summary>
  /// Language of the visualizers: the host hands its language code to SetData, the visualizers
  /// read their texts and the culture of the text box from here.
  /// </summary>
  internal static class Localizer {

    internal enum SupportedLanguages { SK, EN, DE }

    private static SupportedLanguages m_Language = SupportedLanguages.SK;

    /// <summary>
    /// Parses the host's language code (SK, EN, DE, any case). An unknown code gives SK and false.
    /// </summary>
    internal static bool CheckLanguage( string langCode, out SupportedLanguages lang ) {
      foreach ( SupportedLanguages sl in Enum.GetValues( typeof( SupportedLanguages ) ) ) {
        if ( string.Equals( sl.ToString(), ( langCode ?? string.Empty ).Trim(), StringComparison.OrdinalIgnoreCase ) ) {
          lang = sl;
          return true;
        }
      }
      lang = SupportedLanguages.SK;
      return false;
    }

    internal static void SetLanguage( SupportedLanguages lang ) {
      m_Language = lang;
    }

    /// <summary>
    /// The plug-in ships no language tables, so a text is shown under its key.
    /// </summary>
    internal static string GetString( string key ) {
      return key;
    }

    internal static string GetCultureName() {
      switch ( m_Language ) {
        case SupportedLanguages.EN: return "en-US";
        case SupportedLanguages.DE: return "de-DE";
        default: return "sk-SK";
      }
    }
  }
}
