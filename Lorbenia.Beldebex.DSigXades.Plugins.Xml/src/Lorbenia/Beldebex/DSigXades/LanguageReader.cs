using System;
using System.Text;
using System.Collections; //nutne na pracu s typom HashTable
using System.IO;
using System.Windows.Forms;
using System.Xml; //na citanie XML suboru
using System.Reflection;
using System.Linq;


namespace Lorbenia.Beldebex.DSigXades
{
    static class LanguageReader //static - nemusim vytvarat trieda LanguageReader, pouzitie priamo trieda.LanguageReader, napriklad:  LanguageReader.GetString("cusPlus.pubKeyData.Id.Text"); 
    {        
        /// Zoznam podporovaných jazykov rozhrania pluginu.        
        public enum SupportedLanguages { SK, EN }
        
        private static Hashtable ht = null;
        /// <summary>
        /// Starts as SK, but the static constructor loads DefaultLanguage (EN). It stays SK only if
        /// that load fails.
        /// </summary>
        private static LanguageReader.SupportedLanguages currentLanguage = SupportedLanguages.SK;
        public static readonly LanguageReader.SupportedLanguages DefaultLanguage = SupportedLanguages.EN;        

        // Pri prvom pouziti sa nacita predvoleny jazyk
        static LanguageReader()
        {
            SetLanguage(null);
        }
        
        // Vrati reprezentaciu (v podobe datoveho typu SupportedLanguages) jazyka.        
        public static bool ParseLanguage(string language, out SupportedLanguages parsedLanguage)
        {
            // Empty or unrecognised input gives DefaultLanguage and false. Matching ignores case,
            // so "en" parses as EN.
            if (string.IsNullOrWhiteSpace(language))
            {
                parsedLanguage = DefaultLanguage;
                return false;
            }

            foreach (SupportedLanguages l in Enum.GetValues(typeof(SupportedLanguages)))
            {
                if (language.ToUpper() == l.ToString().ToUpper())
                {
                    parsedLanguage = l;
                    return true;
                }
            }

            parsedLanguage = DefaultLanguage;
            return false;
        }
        
        // Vrati aktualne nastaveny jazyk rozhrania, pripadne zapisany DefaultLanguage        
        internal static SupportedLanguages CurrentLanguage
        {
            get { return LanguageReader.currentLanguage; }
        }
        

        //* nastavi jazyk podla vlozenej hodnoty SupportedLanguages - ak prazdna, pouzije sa defaultny jazyk EN
        public static void SetLanguage(SupportedLanguages? lang)
        {
            // The table is replaced before loading. If loading fails, it stays empty or partly
            // filled while currentLanguage keeps its old value.
            ht = new Hashtable();

            if (!lang.HasValue)
            {
                lang = DefaultLanguage;
            }

            try
            {
                // ziskanie lang resource
                var executingAssembly = Assembly.GetExecutingAssembly();

                var resourceNames = executingAssembly.GetManifestResourceNames();
                // Single throws when no resource, or more than one, ends with ".language_en.xml"
                // (for EN). The empty catch swallows that.
                var resourceName = resourceNames.Single(p => p.EndsWith(".language_" + lang.ToString().ToLower() + ".xml"));

                if (string.IsNullOrWhiteSpace(resourceName))
                {
                    throw new Exception("Unable to retrieve language resource.");
                }

                Stream resourceStream = executingAssembly.GetManifestResourceStream(resourceName);
                XmlTextReader xmltext = new XmlTextReader(resourceStream);

                while (xmltext.Read())
                {
                    //Spracovanie XML suboru
                    if (xmltext.NodeType == XmlNodeType.Element) // jeden node je element, druhy node obsahuje dalsie atributy
                    {
                        // Only <add> elements with exactly two attributes are read. A repeated key
                        // makes Hashtable.Add throw, which ends the load.
                        if (xmltext.AttributeCount == 2 && xmltext.Name == "add") // v druhych nodoch pozeram name = add
                        {
                            string aValue = xmltext.GetAttribute("value");
                            string aKey = xmltext.GetAttribute("key");
                            ht.Add(aKey, aValue);
                        }
                    }
                }

                xmltext.Close();

                // Nastavenie aktualneho jazyka
                currentLanguage = lang.Value;
            }
            //ak sa nepodari najst xmk subor s lang, tak to znamena ze jazyk nie je momentalne podporovany
            catch
            {
            }
        }

        /// <summary>
        /// Vrati preklad textu pre zadany kluc.
        /// </summary>
        public static string GetString(string key)
        {
            // ak nie je zadefinovany preklad, tak exception
            if (ht[key] == null)
            {
                // There is no fallback text, so a missing key, or an <add> without a value, throws
                // in the caller.
                throw new Exception("Key '" + key + "' not found.");
            }

            return (string)ht[key];
        }
    }

}
