/*
 * Loads translations for one language from an embedded .xlf resource into a static table that
 * every form reads through Translate. The static constructor loads the default language, and
 * calling LoadTranslations again replaces the table. Failures are written to the Windows event log
 * instead of being thrown.
 */
using System.Linq;
using System.Reflection;
using System.Xml;
using System;
using System.Collections;
using System.Diagnostics;
using Lorbenia.Licensing.Localization;

internal static class Localizer
{   
    private static Hashtable _hashtable;

    private static SupportedLanguages _currentLanguage;

    static Localizer()
    {
        LoadTranslations(null);
    }

    internal static SupportedLanguages GetCurrentLanguage()
    {
        return _currentLanguage;
    }

    /// <summary>
    /// Matching is case-insensitive against the enum member names; blank or unknown input yields
    /// defaultLanguage and false.
    /// </summary>
    public static bool TryParseLanguage(string languageString, out SupportedLanguages language)
    {
        if (string.IsNullOrWhiteSpace(languageString))
        {
            language = defaultLanguage;
            return false;
        }

        foreach (SupportedLanguages languages in Enum.GetValues(typeof(SupportedLanguages)))
        {
            if (languageString.ToUpper() == languages.ToString().ToUpper())
            {
                language = languages;
                return true;
            }
        }

        language = defaultLanguage;
        return false;
    }

    public static string Translate(string key)
    {
        // A missing key, including every key after a failed load, returns null, because the
        // Hashtable indexer returns null for absent keys.
        return (String)_hashtable[key];
    }

    public static void LoadTranslations(SupportedLanguages? language)
    {
        // The table is replaced before loading, so a failed load leaves it empty or partly filled
        // while _currentLanguage keeps its earlier value.
        _hashtable = new Hashtable();
        if (!language.HasValue)
        {
            language = defaultLanguage;
        }

        var assembly = Assembly.GetExecutingAssembly();

        try
        {
            // Single throws when no resource name, or more than one, ends with the language name
            // plus ".xlf"; the catch below then logs the error.
            string resourceName = assembly.GetManifestResourceNames().Single(x => x.EndsWith(string.Concat(language.Value, ".xlf")));
            if (string.IsNullOrWhiteSpace(resourceName))
            {
                throw new Exception("Неуспешна десерилизация на файла с езици.");
            }

            var xr = new XmlTextReader(assembly.GetManifestResourceStream(resourceName));
            xr.XmlResolver = null;
            while (xr.Read())
            {
                // Възелът е елемент и съдържа точно два аргумента <trans-unit id="titleText">
                if (xr.NodeType == XmlNodeType.Element && xr.AttributeCount == 2 && xr.Name == "trans-unit")
                {
                    var value = xr.GetAttribute("id");
                    var key = xr.GetAttribute("resname");

                    // Maps the resname attribute to the id attribute, so resname="a" id="b" stores
                    // a→b. A repeated resname makes Add throw and stops the load.
                    _hashtable.Add(key, value);
                }
            }

            xr.Close();
            _currentLanguage = language.Value;
        }
        catch (Exception ex)
        {
            var eventLogEntryType = EventLogEntryType.Error;
            var eventLog = new EventLog { Source = "Лицензионен клиент" };
            eventLog.WriteEntry(Environment.NewLine + "Критична грешка:" + Environment.NewLine + ex.ToString(), eventLogEntryType);
        }
    }

    public static readonly SupportedLanguages defaultLanguage;
}
