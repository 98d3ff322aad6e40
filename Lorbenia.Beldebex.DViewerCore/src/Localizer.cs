using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;

/// <summary>
/// Texts of the WPF viewer in the chosen language. A text is looked up by its key (a property
/// key such as "ucMain.DataDetails.lblError", or the source text itself) in the table of the
/// language (Localization/localizer_*.xml, embedded); a key the table lacks is its own text.
/// The callers name the members by several names (upb, Translate, GetProperty, GetResource,
/// GetString): all of them are the same lookup.
/// </summary>
public static class Localizer
{
    /// <summary>
    /// The member names match Lorbenia.Commons.Localization.LanguageReader.SupportedLanguages, to
    /// which the viewer hands the language on by name.
    /// </summary>
    public enum SupportedLanguages
    {
        SK,
        EN,
        DE
    }

    public static readonly SupportedLanguages DefaultLanguage = SupportedLanguages.SK;

    private static Dictionary<string, string> table = new Dictionary<string, string>();

    private static SupportedLanguages language = DefaultLanguage;

    static Localizer()
    {
        LoadTranslations(null);
    }

    /// <summary>
    /// Matches the enum names ignoring case. Null, empty or unknown input gives DefaultLanguage
    /// and false.
    /// </summary>
    public static bool TryParseLanguage(string value, out SupportedLanguages supportedLanguage)
    {
        foreach (SupportedLanguages l in (SupportedLanguages[])Enum.GetValues(typeof(SupportedLanguages)))
        {
            if (!string.IsNullOrEmpty(value) && value.ToUpper() == l.ToString())
            {
                supportedLanguage = l;
                return true;
            }
        }
        supportedLanguage = DefaultLanguage;
        return false;
    }

    /// <summary>
    /// Loads the table of the language (DefaultLanguage for null).
    /// </summary>
    public static void LoadTranslations(SupportedLanguages? supportedLanguage)
    {
        SupportedLanguages l = supportedLanguage ?? DefaultLanguage;
        var loaded = new Dictionary<string, string>();
        Assembly assembly = typeof(Localizer).Assembly;
        foreach (string name in assembly.GetManifestResourceNames())
        {
            if (!name.EndsWith(".localizer_" + l.ToString().ToLower() + ".xml"))
            {
                continue;
            }
            using (var reader = new XmlTextReader(assembly.GetManifestResourceStream(name)) { XmlResolver = null })
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element && reader.Name == "add")
                    {
                        loaded[reader.GetAttribute("key")] = reader.GetAttribute("value");
                    }
                }
            }
        }
        table = loaded;
        language = l;
    }

    public static SupportedLanguages GetCurrentLanguage()
    {
        return language;
    }

    /// <summary>
    /// The language tag of the current language (for XmlLanguage.GetLanguage).
    /// </summary>
    public static string GetLanguageLabel()
    {
        switch (language)
        {
            case SupportedLanguages.EN:
                return "en-US";
            case SupportedLanguages.DE:
                return "de-DE";
            default:
                return "sk-SK";
        }
    }

    public static string GetLanguageName()
    {
        return GetLanguageLabel();
    }

    public static string GetLang()
    {
        return GetLanguageLabel();
    }

    public static string GetActualLanguage()
    {
        return GetLanguageLabel();
    }

    public static string aaxs()
    {
        return GetLanguageLabel();
    }

    /// <summary>
    /// The text of the key in the current language; the key itself when the table lacks it.
    /// </summary>
    public static string GetString(string key)
    {
        string text;
        return key != null && table.TryGetValue(key, out text) ? text : key;
    }

    public static string Translate(string key)
    {
        return GetString(key);
    }

    public static string GetProperty(string key)
    {
        return GetString(key);
    }

    public static string GetResource(string key)
    {
        return GetString(key);
    }

    public static string upb(string key)
    {
        return GetString(key);
    }

    public static bool upb(string value, out SupportedLanguages supportedLanguage)
    {
        return TryParseLanguage(value, out supportedLanguage);
    }

    public static void upb(SupportedLanguages? supportedLanguage)
    {
        LoadTranslations(supportedLanguage);
    }

    public static SupportedLanguages upb()
    {
        return GetCurrentLanguage();
    }
}
