/*
 * Keeps the user-interface strings for one language in a static table filled from an XML file
 * embedded in the assembly. The static constructor loads the default language first, so GetString
 * works without any setup call. SetLanguage replaces the whole table, and only on success does it
 * change CurrentLanguage. ParseLanguage turns text into a SupportedLanguages member and falls back
 * to the default language.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Xml;
using System.Xml.Schema;
using System.Diagnostics;
using System.Windows.Forms;

namespace Lorbenia.Beldebex.DViewer.Utils
{
    /// <summary>
    /// Trieda sluzi na nacitanie znakovych str. z xml subora.
    /// </summary>
    internal static class LanguageReader
    {
        public static bool ParseLanguage(string language, out SupportedLanguages parsedLanguage)
        {
            // Null or empty text gives DefaultLanguage and false, the same as text that names no
            // member.
            if (String.IsNullOrEmpty(language))
            {
                parsedLanguage = DefaultLanguage;
                return false;
            }
            else
            {
                // The comparison ignores case, so "en" and "En" both give EN.
                foreach (SupportedLanguages sl in (SupportedLanguages[])Enum.GetValues(typeof(SupportedLanguages)))
                {
                    if (language.ToUpper() == sl.ToString().ToUpper())
                    {
                        parsedLanguage = sl;
                        return true;
                    }
                }
                parsedLanguage = DefaultLanguage;
                return false;
            }
        }

        /// <summary>
        /// Enumerácia podporovaných jazykov.
        /// </summary>
        public enum SupportedLanguages
        {
            /// <summary>
            /// Each name, lowercased, must match an embedded resource ending in
            /// ".language_&lt;name&gt;.xml" for SetLanguage to load it. EN, for example, needs
            /// ".language_en.xml".
            /// </summary>
            SK,
            EN
        }

        /// <summary>
        /// internal property pre nacitanie aktualneho jazyka
        /// </summary>
        internal static SupportedLanguages CurrentLanguage
        {
            get { return currentLanguage; }
        }

        /// <summary>
        /// Staticky atribut obsahujuci zoznam zdrojov jazyka
        /// </summary>
        private static Hashtable ht;

        /// <summary>
        /// Staticky atribut obsahujuci aktualny jazyk.
        /// </summary>
        private static SupportedLanguages currentLanguage;

        /// <summary>
        /// Metoda nacita string
        /// </summary>
        /// <param name="key">nazov hodnoty v xml subore</param>
        /// <returns>znakovy retazec</returns>
        public static string GetString(string key)
        {
            // A missing key throws instead of returning null, as does a key whose value was stored
            // as null.
            if (ht[key] == null)
            {
                throw new Exception("unknown key");
            }
            return (string)ht[key];
        }

        /// <summary>
        /// Predvolený jazyk
        /// </summary>
        public static readonly SupportedLanguages DefaultLanguage;

        /// <summary>
        /// Konštruktor nastaví predvolený jazyk aplikácie
        /// </summary>
        static LanguageReader()
        {
            // DefaultLanguage is never assigned here, so it holds SK, the enum's zero value, and
            // SK strings are loaded at first use.
            SetLanguage(null);
        }

        /// <summary>
        /// Znova nacita retazce pre dany jazyk
        /// </summary>
        /// <param name="lang">jazyk</param>
        public static void SetLanguage(SupportedLanguages? lang)
        {
            // The table is replaced before loading. If loading fails, GetString finds no keys
            // while CurrentLanguage keeps the previous value.
            ht = new Hashtable();

            if (!lang.HasValue)
            {
                lang = DefaultLanguage;
            }

            try
            {
                System.Reflection.Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();

                // find language file in embeded resources
                string[] resources = asm.GetManifestResourceNames();
                string languageResource = null;
                foreach (string resource in resources)
                {
                    // Resource names begin with the namespace prefix, so only their ending is
                    // compared, and the first match wins.
                    if (resource.EndsWith(".language_" + lang.ToString().ToLower() + ".xml"))
                    {
                        languageResource = resource;
                        break;
                    }
                }
                if (String.IsNullOrEmpty(languageResource))
                {
                    throw new Exception("Unable to retrieve language resource.");
                }
                //nacitanie xml dokumentu
                XmlTextReader xmlReader = new XmlTextReader(asm.GetManifestResourceStream(languageResource));

                while (xmlReader.Read())
                {
                    // Only elements named add with exactly two attributes are read, taking their
                    // key and value. A repeated key makes Hashtable.Add throw, which stops loading
                    // and goes to the catch with a partly filled table.
                    if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.AttributeCount == 2)
                    {
                        if (xmlReader.Name == "add")
                        {
                            string val = xmlReader.GetAttribute("value");
                            string key = xmlReader.GetAttribute("key");
                            ht.Add(key, val);
                        }
                    }
                }

                xmlReader.Close();
                currentLanguage = lang.Value;
            }

            catch (Exception ex)
            {
                // Failures are written to the Windows Application event log instead of being
                // rethrown, so the program keeps running with whatever strings were loaded.
                EventLogEntryType eventLogType = EventLogEntryType.Error;
                string sSource;
                sSource = "Application";

                EventLog el = new EventLog();
                el.Source = sSource;
                el.WriteEntry(Environment.NewLine + "DViewer .NET ErrorLog: LanguageReader.SetLanguage: " + Environment.NewLine + ex.ToString(), eventLogType);
            }
        }
    }
}
