/*
 * Loads localized strings from an XML resource embedded in this assembly into a shared table and
 * serves them by key. The static constructor loads the default language, SetLanguage can reload
 * another one, and GetString reads whatever table the last load left.
 */
using System;
using System.Xml;
using System.Reflection;
using System.Collections;
using System.Linq;

namespace Lorbenia.Commons.Localization
{
    public static class LanguageReader
    {
        /// <summary>
        /// Maps keys to text; each SetLanguage replaces it with a new empty table first, so a
        /// failed load leaves it empty or partly filled.
        /// </summary>
        private static Hashtable ht = null;
        /// <summary>
        /// Updated only after a load completes without an exception.
        /// </summary>
        private static SupportedLanguages currentLanguage = SupportedLanguages.SK;
        public static readonly SupportedLanguages DefaultLanguage = SupportedLanguages.EN;

        internal static SupportedLanguages CurrentLanguage
        {
            get { return currentLanguage; }
        }

        public enum SupportedLanguages { SK, EN, DE }

        /// <summary>
        /// Matches enum names case-insensitively; for example, "de" gives DE and true, while "fr",
        /// null or blank input give EN and false.
        /// </summary>
        public static bool ParseLanguage(string language, out SupportedLanguages parsedLanguage)
        {
            if (string.IsNullOrWhiteSpace(language))
            {
                parsedLanguage = DefaultLanguage;
                return false;
            }

            foreach (SupportedLanguages sp in (SupportedLanguages[])Enum.GetValues(typeof(SupportedLanguages)))
            {
                if (language.ToUpper() == sp.ToString().ToUpper())
                {
                    parsedLanguage = sp;
                    return true;
                }
            }

            parsedLanguage = DefaultLanguage;
            return false;
        }


        /// <summary>
        /// Missing keys and blank values return "", and the two-character sequence \n in a value
        /// becomes a real line break, so "Line1\nLine2" gives two lines.
        /// </summary>
        internal static string GetString(string key)
        {
            string result = ht[key] as string;
            if (string.IsNullOrWhiteSpace(result))
            {
                return "";
            }
            result = result.Replace("\\n", System.Environment.NewLine);
            return result;
        }


        static LanguageReader()
        {
            SetLanguage(null);
        }

        /// <summary>
        /// null means DefaultLanguage. The resource name must end in ".language_" plus the
        /// lower-case code, for example ".language_en.xml", and Single throws if no resource or
        /// more than one matches. Errors go to the Windows event log instead of being thrown.
        /// </summary>
        public static void SetLanguage(SupportedLanguages? lang)
        {
            ht = new Hashtable();
            if (!lang.HasValue) { lang = DefaultLanguage; }

            try
            {
                var asm = Assembly.GetExecutingAssembly();
                var langResource = asm.GetManifestResourceNames().Single(p => p.EndsWith(".language_" + lang.ToString().ToLower() + ".xml"));
                if (string.IsNullOrWhiteSpace(langResource))
                {
                    throw new Exception("Unable to retrieve language resource.");
                }

                XmlTextReader r = new XmlTextReader(asm.GetManifestResourceStream(langResource));
                while (r.Read())
                {
                    // Only add elements with exactly two attributes are loaded, read as key and
                    // value; a repeated key makes Hashtable.Add throw, which stops the load and
                    // keeps the earlier entries.
                    if (r.NodeType == XmlNodeType.Element && r.AttributeCount == 2 && r.Name == "add")
                    {
                        string value = r.GetAttribute("value");
                        string key = r.GetAttribute("key");
                        ht.Add(key, value);
                    }
                }

                r.Close();
                currentLanguage = lang.Value;
            }
            catch (Exception ex)
            {
                var logType = System.Diagnostics.EventLogEntryType.Error;
                var log = new System.Diagnostics.EventLog() { Source = "Application" };
                log.WriteEntry(System.Environment.NewLine + "Lorbenia.Commons.Localization ErrorLog: LanguageReader.SetLanguage: " + System.Environment.NewLine + ex.ToString(), logType);
            }
        }
    }
}
