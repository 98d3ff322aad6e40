/*
 * Holds translated UI strings loaded from XML files embedded in the assembly, one file per
 * language. The static constructor loads the default language, and LoadTranslations replaces the
 * table whenever the language changes. GetString looks up a text by key, and GetLanguageName turns
 * the last successfully loaded language into a culture tag. A load failure is not thrown to the
 * caller but written to the Windows event log.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Reflection;
using System.Xml;

internal static class Localization
{
    /// <summary>
    /// Maps each key to its text for the current language; LoadTranslations assigns a new table
    /// before anything else, so the field is set once the static constructor has run.
    /// </summary>
    private static Hashtable dictionary ;

    // actually set SK as default
    private static SupportedLanguages language;

    public static readonly SupportedLanguages DefaultLanguage = SupportedLanguages.SK;

    static Localization()
    {        
        LoadTranslations(null);
    }

    internal static SupportedLanguages GetCurrentLanguage()
    {
        return language;
    }

    /// <summary>
    /// Matches the name against the enum members without regard to case: "en" gives EN and true,
    /// while "fr", null or empty give SK and false.
    /// </summary>
    public static bool TryParseLanguage(string value, out SupportedLanguages supportedLanguages)
    {
        if (string.IsNullOrEmpty(value))
        {
            supportedLanguages = DefaultLanguage;
            return false;
        }

        foreach (SupportedLanguages sl in (SupportedLanguages[])Enum.GetValues(typeof(SupportedLanguages)))
        {
            if (value.ToUpper() == sl.ToString().ToUpper())
            {
                supportedLanguages = sl;
                return true;
            }
        }

        supportedLanguages = DefaultLanguage;
        return false;
    }
       
    
    public static string GetString(string key)
    {                        
        // The Hashtable indexer gives null for a missing key, so an unknown key throws here; after
        // a failed load the table can be empty or partial.
        if (dictionary[key] == null)
        {
            throw new Exception("[DictionaryLoader.Instance+GetValue] Unknown key, please check language xml file.");
        }
        return (string)dictionary[key];
    }
       
        
    public static  void LoadTranslations(SupportedLanguages? supportedLanguages)
    {        
        // The old table is dropped first, so a failed load leaves an empty or partial table rather
        // than the previous language's texts.
        dictionary = new Hashtable();

        // set default language
        if (! supportedLanguages.HasValue)
        {
            supportedLanguages = DefaultLanguage;
        }                

        try
        {
            var executingAssembly = Assembly.GetExecutingAssembly();
            var tags = executingAssembly.GetManifestResourceNames();                
            string tag = null;
            foreach (string t in tags)
            {
                // For DE the resource name must end in ".de.xml"; the first matching resource is
                // used.
                if (t.EndsWith("." + supportedLanguages.ToString().ToLower() + ".xml"))
                {
                    tag = t;
                    break;
                }
            }

            if (string.IsNullOrEmpty(tag))
            {
                throw new Exception("Unknown language");
            }
                
            // A null XmlResolver stops the reader from fetching external DTDs or entities.
            var reader = new XmlTextReader(executingAssembly.GetManifestResourceStream(tag)) { XmlResolver = null };
            while (reader.Read())
            {
                var nodeType = reader.NodeType;
                // Only textConstant elements with exactly two attributes are read, taken as a key
                // and a text.
                if (nodeType != XmlNodeType.Element || reader.AttributeCount != 2 || reader.Name != "textConstant")
                    continue;

                var attribute = reader.GetAttribute("text");
                var attribute1 = reader.GetAttribute("key");
                // A repeated key makes Hashtable.Add throw, which ends the load in the catch block
                // with only the entries read so far.
                dictionary.Add(attribute1, attribute);                                                                
            }
            reader.Close();

            // Set only after the whole file has loaded, so after a failure the previous language
            // stays current.
            language = supportedLanguages.Value;
        }
        catch (Exception exception)
        {
            var entryType = EventLogEntryType.Error;
            // Errors are written to the Windows event log under a fixed source name.
            var eventLog = new EventLog()
            {
                Source = "LORBENIA_DKlient_AccordWindows"
            };
            eventLog.WriteEntry($"{Environment.NewLine}DictionaryLoader:{Environment.NewLine}{exception}", entryType);
        }
    }      

    /// <summary>
    /// The language tag of the current language; the windows hand it to XmlLanguage.GetLanguage.
    /// </summary>
    public static string GetLanguageName()
    {
        switch (GetCurrentLanguage())
        {
            case SupportedLanguages.SK:
                return "sk-SK";
            case SupportedLanguages.EN:
                return "en-US";
            case SupportedLanguages.DE:
                return "de-DE";
            // Any value outside the three members maps to the Slovak tag.
            default:
                return "sk-SK";
        }
    }

    public enum SupportedLanguages
    {
        SK,
        EN,
        DE
    }
}
