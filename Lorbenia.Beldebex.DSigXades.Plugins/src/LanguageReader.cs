/*
 * Loads key-to-text pairs for one supported language from an XML file embedded in the assembly and
 * serves them by key. The static constructor loads the default language before first use. Each
 * SetLanguage call replaces the whole table. ParseLanguage maps user text onto a supported
 * language, and GetString reads the table that the last SetLanguage built.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Xml;

namespace Lorbenia.Beldebex.DSigXades
{
    internal static class LanguageReader
    {
        #region [Class fields]

        /// <summary>
        /// Key-to-text table. It is replaced on each SetLanguage call and filled only from the
        /// "add" elements of the chosen resource.
        /// </summary>
        private static System.Collections.Hashtable ht = null;
        /// <summary>
        /// Only changed after a resource loads without error. If the load in the static constructor
        /// fails, this stays SK although the table is empty.
        /// </summary>
        private static LanguageReader.SupportedLanguages currentLanguage = SupportedLanguages.SK;

        internal static LanguageReader.SupportedLanguages CurrentLanguage
        {
            get { return LanguageReader.currentLanguage; }
        }

        public static readonly LanguageReader.SupportedLanguages DefaultLanguage = SupportedLanguages.EN;

        public enum SupportedLanguages
        {
            SK,
            EN
        }

        #endregion

        #region [Class contructors]

        static LanguageReader()
        {
            // Null selects DefaultLanguage, so the first use of the class loads the English
            // resource.
            LanguageReader.SetLanguage(null);
        }

        #endregion

        #region [Class methods]

        public static void SetLanguage(LanguageReader.SupportedLanguages? lang)
        {
            XmlTextReader tr;

            // The new table is set before the try, so a failed load leaves it empty or partly
            // filled, and GetString then throws for the missing keys.
            ht = new System.Collections.Hashtable();

            if (!lang.HasValue) { lang = LanguageReader.DefaultLanguage; }

            try
            {
                Assembly asm = Assembly.GetExecutingAssembly();
                var rn = asm.GetManifestResourceNames();
                // For EN this matches a name ending in ".language_en.xml". Single throws when no
                // resource or more than one matches, and the empty catch swallows that.
                var resource = rn.Single((p) => p.EndsWith(".language_" + lang.ToString().ToLower() + ".xml"));

                if (string.IsNullOrWhiteSpace(resource)) { throw new System.Exception("Unable to retrieve language resource."); }

                var stream = asm.GetManifestResourceStream(resource);
                tr = new XmlTextReader(stream);
                // With no resolver, external DTDs and entities referenced by the resource are not
                // fetched.
                tr.XmlResolver = null;

                while (tr.Read())
                {
                    // Only "add" elements with exactly two attributes are read, and the values of
                    // their key and value attributes are taken.
                    if (tr.NodeType == XmlNodeType.Element && tr.AttributeCount == 2 && tr.Name == "add")
                    {
                        String name = tr.GetAttribute("value");
                        String key = tr.GetAttribute("key");
                        // A duplicate or missing key makes Add throw, which stops the load before
                        // currentLanguage is updated.
                        ht.Add(key, name);
                    }
                }

                tr.Close();

                LanguageReader.currentLanguage = lang.Value;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Parsuje vstupny retazec na jednu z podporovanych nastaveni. V pripade ak sa nepodari najst vhodne nastavenie, vrati fikc DefaultLanguage a false
        /// </summary>
        /// <param name="language">vstupny retazec</param>
        /// <param name="parsedLanguage">vystupne nastavenie</param>
        /// <returns>vrati true ak nastavenie existuje</returns>
        public static bool ParseLanguage(string language, out SupportedLanguages parsedLanguage)
        {
            if (string.IsNullOrWhiteSpace(language))
            {
                parsedLanguage = LanguageReader.DefaultLanguage;
                return false;
            }

            foreach (LanguageReader.SupportedLanguages lang in Enum.GetValues(typeof(SupportedLanguages)))
            {
                // Compares without regard to case, so "en" gives EN and true, while "de" gives
                // DefaultLanguage and false.
                if (language.ToUpper() == lang.ToString().ToUpper())
                {
                    parsedLanguage = lang;
                    return true;
                }
            }

            parsedLanguage = LanguageReader.DefaultLanguage;

            return false;

        }

        public static string GetString(string key)
        {

            // The Hashtable indexer returns null for an absent key, so an unknown key or a stored
            // null value both end here.
            if (ht[key] == null) { throw new System.Exception("Key '" + key + "' not found."); }

            return (String)ht[key];
        }

        #endregion
    }
}
