/*
 * Keeps translated texts in a static hashtable, keyed by text ID and filled from an XML resource
 * embedded in this assembly. The static constructor calls SetLanguage(null), so the table is
 * loaded before any member is used. SetLanguage replaces the whole table and changes the current
 * language only when the whole resource has been read. GetString reads the table, ParseLanguage
 * turns a string into an enum value, and GetCurrentIetfLanguageTag maps the current language to a
 * tag.
 */
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Xml;

namespace Lorbenia.Beldebex.DSigner.Common
{
    /// <summary>
    /// Trieda na čítanie textov z jazykových súborov (lang_SK.xml, lang_EN.xml)
    /// Ak nie sú jazykové súbrory k dispozícii tak je použitý hardcoded jazykový súbor
    /// </summary>
    public static class LanguageReader
    {
        #region ENUM
        /// <summary>
        /// Podporované jazykové mutácie v aktuálnej verzii
        /// </summary>
        public enum SupportedLanguages
        {
            SK,
            EN,
            DE
        }
        #endregion // ENUM

        private static readonly ILogger m_Logger = LoggerFactory.GetLogger( typeof(LanguageReader).FullName );

        #region private fields
        /// <summary>
        /// Hashtabulka obsahujuca preklady jednotlivych textov vo formate ID = value.
        /// </summary>
        private static Hashtable m_LangResources = null;

        /// <summary>
        /// Nastavenie publicById jazyka pre preklad
        /// </summary>
        private static SupportedLanguages m_Language = SupportedLanguages.SK;

        /// <summary>
        /// m_Language starts as SK. It stays SK only if the load in the static constructor fails,
        /// because a successful SetLanguage(null) sets it to this value.
        /// </summary>
        public static readonly SupportedLanguages DefaultLanguage = SupportedLanguages.EN;
        #endregion // private fields

        static LanguageReader()
        {
            SetLanguage( null );
        }

        #region properties
        /// <summary>
        /// Publicy prístupová vlastnosť na dekstripciu aktuálneho jazyka klienta
        /// </summary>
        public static SupportedLanguages CurrentLanguage
        {
            get
            {
                return m_Language;
            }
        }
        #endregion // properties

        #region public methods

        /// <summary>
        /// The comparison ignores case, so "en" gives EN and returns true. "fr", null or blank all
        /// give DefaultLanguage and return false, so callers must check the return value to tell a
        /// real match from the fallback.
        /// </summary>
        public static bool ParseLanguage( string language, out SupportedLanguages parsedLanguage )
        {
            if ( string.IsNullOrWhiteSpace( language ) )
            {
                parsedLanguage = DefaultLanguage;
                return false;
            }

            foreach ( SupportedLanguages val in Enum.GetValues( typeof(SupportedLanguages) ) )
            {
                if ( language.ToUpper() == val.ToString().ToUpper() )
                {
                    parsedLanguage = val;
                    return true;
                }
            }

            parsedLanguage = DefaultLanguage;
            return false;
        }

        /// <summary>
        /// Metóda na získanie textu pre zadaný kľúč
        /// </summary>
        /// <param name="key">Kľúč na lokalizáciu</param>
        /// <returns>zlokalizovany text</returns>
        public static string GetString( string key )
        {
            // The Hashtable indexer returns null for a missing key, so a missing, empty or blank
            // text all come back as an empty string. A null key throws ArgumentNullException.
            string value = m_LangResources[ key ] as string;
            if ( string.IsNullOrWhiteSpace( value ) )
                return string.Empty;
            // Prepis prelom riadkov na to ake pouziva OS
            value = value.Replace( "\n", Environment.NewLine );
            return value;
        }

        /// <summary>
        ///  Metóda na načítanie jazykového súboru ( lang_XX.xml)
        /// </summary>
        /// <param name="lang">Nazov prekladaneho jazyka</param>
        public static void SetLanguage( SupportedLanguages? lang )
        {
            // The table is replaced before the load is tried, so after a failed load GetString
            // returns an empty string for every key instead of the old texts.
            m_LangResources = new Hashtable();

            if ( !lang.HasValue )
                lang = DefaultLanguage;

            try
            {
                Assembly _assembly = Assembly.GetExecutingAssembly();

                // The resource is picked by a fixed name suffix that does not depend on lang.
                // Single throws when no name or more than one name matches, and the catch below
                // handles that.
                string s_ResouceFile = _assembly
                    .GetManifestResourceNames()
                    .Single( i => i.EndsWith( StringDecoder.DecodeString( -467481698 ) ) );
                if ( string.IsNullOrWhiteSpace( s_ResouceFile ) )
                    throw new Exception( StringDecoder.DecodeString( -467481055 ) );

                XmlTextReader _reader = new XmlTextReader( _assembly.GetManifestResourceStream( s_ResouceFile ) );
                while ( _reader.Read() )
                {
                    // Only elements with the expected name and exactly two attributes are used;
                    // every other node is skipped.
                    if ( _reader.NodeType != XmlNodeType.Element
                        || _reader.AttributeCount != 2
                        || _reader.Name != StringDecoder.DecodeString( -467480971 ) )
                    {
                        continue;
                    }

                    string s_Id = _reader.GetAttribute( StringDecoder.DecodeString( -467480981 ) );
                    string s_Key = _reader.GetAttribute( StringDecoder.DecodeString( -467480993 ) );
                    // The value read into s_Key becomes the table key and s_Id becomes the stored
                    // text. Add throws on a duplicate key, which ends the loop in the catch:
                    // entries added so far remain and the language is left unchanged.
                    m_LangResources.Add( s_Key, s_Id );
                }

                _reader.Close();

                m_Language = lang.Value;
            }
            catch ( Exception ex )
            {
                // The error is only logged, so a caller of SetLanguage sees a failure only as
                // CurrentLanguage staying unchanged and the texts being missing.
                m_Logger.Error( StringDecoder.DecodeString( -467481003 ), ex );
            }
        }

        public static string GetCurrentIetfLanguageTag()
        {
            switch ( CurrentLanguage )
            {
                case SupportedLanguages.SK:
                    return StringDecoder.DecodeString( -467480662 );
                case SupportedLanguages.EN:
                    return StringDecoder.DecodeString( -467480674 );
                case SupportedLanguages.DE:
                    return StringDecoder.DecodeString( -467480686 );
                default:
                    // This branch is reached only for values outside the enum, such as a cast
                    // integer. It falls back to the same tag as SK.
                    return StringDecoder.DecodeString( -467480662 );
            }
        }
        #endregion // public methods
    }
}
