/*
 * Reads three settings once from DSigner.Pades.config in the directory of the executing assembly
 * and exposes them as read-only static properties. The static constructor loads them before any
 * member is first used, and Initialize can be called again to reload. The class also builds a
 * per-user data folder path and has two RemoveBOM helpers that drop everything before the first
 * '<' of XML-like text.
 */
using Microsoft.Win32;
using System;
using System.IO;
using System.Text;
using System.Xml;

namespace Lorbenia.Kep.DSigner.Pades.Utils
{
    static class ConfigReader
    {
        static bool enableLogging = false;
        static string loggingPath = "";
        
        static int signatureExtraSpace = 0;
        
        /// <summary>
        /// A missing file or node makes Initialize throw here, and the error surfaces wrapped in a
        /// TypeInitializationException on first use of the class.
        /// </summary>
        static ConfigReader()
        {
            Initialize();
        }

        public static void Initialize()
        {
            // CodeBase is a file URI, so UriBuilder.Path is still escaped; unescaping turns
            // sequences such as %20 back into spaces before the directory is taken.
            UriBuilder uri = new UriBuilder(System.Reflection.Assembly.GetExecutingAssembly().CodeBase);
            string path = Path.GetDirectoryName(Uri.UnescapeDataString(uri.Path));

            XmlDocument xml = new XmlDocument();
            xml.Load(Path.Combine(path, "DSigner.Pades.config"));

            // Convert.ToBoolean accepts only "true" or "false" and throws FormatException on other
            // text; a missing node throws NullReferenceException when InnerText is read.
            enableLogging = Convert.ToBoolean(xml.SelectSingleNode("/Lorbenia.Kep.DSigner.Pades/General/EnableLogging").InnerText.ToLower());
            loggingPath = xml.SelectSingleNode("/Lorbenia.Kep.DSigner.Pades/General/LoggingPath").InnerText;

            // Non-numeric or out-of-range text throws here and leaves the earlier settings already
            // assigned.
            signatureExtraSpace = Convert.ToInt32(xml.SelectSingleNode("/Lorbenia.Kep.DSigner.Pades/General/SignatureExtraSpace").InnerText);
        }

        public static bool EnableLogging
        {
            get { return enableLogging; }
        }

        public static string LoggingPath
        {
            get { return loggingPath; }
        }

        public static int SignatureExtraSpace
        {
            get { return signatureExtraSpace; }
        }


        static private string getUserDataFolder()
        {
            // getUserDataFolder - return the path where files where this application have to be stored.

            string appDataPath = null;
            
            // appDataPath starts as null, so the path always comes from LocalApplicationData.
            if (string.IsNullOrWhiteSpace(appDataPath))
            {
                appDataPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            }

            if (string.IsNullOrWhiteSpace(appDataPath))
            {
                throw new Exception("Unable to retrieve LocalApplicationData path.");
            }

            // Yields LocalApplicationData\Lorbenia\D.Bulk Signer; the folder is not created here.
            string path = Path.Combine(appDataPath, "Lorbenia", "D.Bulk Signer");
            return path;
            
        }

        /// <summary>
        /// Removes byte order mark (e.g. 0xEF 0xEF 0xBF) from a log input
        /// </summary>
        /// <param name="input">string to process</param>
        internal static string RemoveBOM(string input)
        {
            int startIndex = input.IndexOf('<');
            if (startIndex > 0)
            {
                input = input.Substring(startIndex, input.Length - startIndex);
            }

            return input;
        }

        /// <summary>
        /// Removes byte order mark (e.g. 0xEF 0xEF 0xBF) from a log input
        /// </summary>
        /// <param name="inputData">byte array to process</param>
        internal static byte[] RemoveBOM(byte[] inputData)
        {
            // GetString keeps a UTF-8 BOM as the character U+FEFF before '<', so it is cut off.
            // The text is then re-encoded, so invalid UTF-8 bytes come back as replacement
            // characters.
            string input = Encoding.UTF8.GetString(inputData);
            int startIndex = input.IndexOf('<');
            if (startIndex > 0)
            {
                input = input.Substring(startIndex, input.Length - startIndex);
            }

            return Encoding.UTF8.GetBytes(input);
        }

    }
}
