/*
 * Builds three lookup tables (MIME type to extension, MIME type to description, extension to MIME
 * type) from a mimetypes.xml configuration, once, when the class is first used. The static
 * constructor looks for the file next to the assembly, then under the common application data
 * folder. It checks the root namespace and fills the tables. Any failure is not thrown there: it
 * is stored in parseError, and every lookup then throws that message on each call. Lookups
 * normalize their input by lowercasing and trimming, dropping MIME parameters after ';' and
 * dropping an extension's leading dot, to match the keys stored in the tables.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;

namespace Lorbenia.Beldebex.AsicFactory.Utils
{
    /// <summary>
    /// Tabuľky na vyhľadávanie MIME typov a prípon pre súbory.
    /// Tabuľky sa načítajú zo súboru mimetypes.xml vedľa knižnice, prípadne z adresára ProgramData.
    /// 
    /// Pozor! Súbor sa načíta iba pri prvom použití, ostatné sú iba referencie.
    /// 
    /// Konvencie:
    /// <ul>
    /// <li/>Mimetypes a prípony sú lower case
    /// <li/>Prípony sú v tabuľkách uložené bez bodky na začiatku
    /// </ul>
    /// </summary>
    internal static class MimeTypes
    {
        /// <summary>
        /// Empty after a successful load. A non-empty value makes GetExtension, GetMimeType and
        /// GetDescription throw with this text instead of reading the tables.
        /// </summary>
        static String parseError;

        /// <summary>
        /// Tabulka: mimeType -> extension
        /// </summary>
        static Hashtable mimeTypesToExts;
        /// <summary>
        /// Tabulka: mimeType -> description
        /// </summary>
        static Hashtable mimeTypesToDescr;
        /// <summary>
        /// Tabulka: extension -> mimeType
        /// </summary>
        static Hashtable extsToMimeTypes;

        /// <summary>
        /// Root namespace the configuration must have. A file whose root has no namespace gets this
        /// one added and saved back to disk. A file with any other namespace fails the load.
        /// </summary>
        private const string mimeNs = "http://www.lorbenia.sk/ep/products/asicfactory/configuration/mimetypes/v1.0";

        public const String Pkcs7Mimetype = "application/x-pkcs7-signature";
        public const String TimestampTokenMimetype = "application/vnd.etsi.timestamp-token";
        public const String Txt = "text/plain; charset=UTF-8";
        public const String Pdf = "application/pdf";
        public const String Xml = "application/vnd.gov.sk.xmldatacontainer+xml";
        public const String Png = "image/png";
        public const String AsicE = "application/vnd.etsi.asic-e+zip";
        public const String AsicS = "application/vnd.etsi.asic-s+zip";

        /// <summary>
        /// Nacitanie z mimetypes.xml
        /// </summary>
        static MimeTypes()
        {
            parseError = "";
            try
            {
                // The tables are created before any file access, so they are never null, even when
                // loading fails partway and leaves them partly filled.
                mimeTypesToExts = new Hashtable();
                mimeTypesToDescr = new Hashtable();
                extsToMimeTypes = new Hashtable();

                // cesta k súboru mimetypes.xml vedľa knižnice
                String codeBase = Assembly.GetExecutingAssembly().CodeBase;
                // CodeBase is a file URI. UriBuilder yields its percent-escaped path, and
                // UriDecode turns escapes such as %20 back into spaces before the directory name
                // is taken.
                UriBuilder uri = new UriBuilder(codeBase);
                String xmlMimetypesPath = null;

                xmlMimetypesPath = Path.Combine(Path.GetDirectoryName(Tools.UriDecode(uri.Path)), "mimetypes.xml");

                if (!File.Exists(xmlMimetypesPath))
                {
                    // SROP-2830 - pokus o nájdenie súboru aj v ProgramData aj keď je aplikácia spustená pod Inetpub.

                    string programDataPath = null;
                    // Reads the "Common AppData" shell folder value from the registry, falling
                    // back to a fixed default when the value is absent. A missing key leaves
                    // programDataPath null.
                    Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Shell Folders");
                    if (key != null)
                    {
                        // Common AppData = C:\ProgramData
                        programDataPath = key.GetValue("Common AppData", @"C:\ProgramData\").ToString();
                    }

                    if (String.IsNullOrWhiteSpace(programDataPath))
                    {
                        // Used when the registry gives nothing, or only whitespace.
                        programDataPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                    }

                    if (!String.IsNullOrWhiteSpace(programDataPath))
                    {
                        // The candidate becomes mimetypes.xml in a fixed subfolder under the
                        // folder returned by Environment for CommonApplicationData.
                        xmlMimetypesPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                                                          "Lorbenia\\AsicFactory",
                                                          "mimetypes.xml");
                    }
                }

                // Reached with either candidate path. If neither file exists, the exception lands
                // in the catch below and becomes parseError.
                if (!File.Exists(xmlMimetypesPath))
                {
                    // file does not exist
                    throw new Exception("The file mimetypes.xml is unable to find.");
                }

                //
                // kontrola konfiguraku a inicializacia tabuliek
                // - kontrola namespace
                // - nahradenie existujúcich prípon
                //
                XmlTextReader mimesReader = new XmlTextReader(File.ReadAllText(xmlMimetypesPath, Encoding.UTF8), XmlNodeType.Element, null);
                // With no resolver, DTDs and external entities referenced by the file are not
                // fetched. Normalization makes the reader normalize white space and attribute
                // values.
                mimesReader.XmlResolver = null;
                mimesReader.Normalization = true;

                XmlDocument xmlMimes = new XmlDocument();
                xmlMimes.Load(mimesReader);
                mimesReader.Close();

                // A root without a namespace is accepted and upgraded below. A root with a
                // different namespace is rejected.
                if (!String.IsNullOrWhiteSpace(xmlMimes.DocumentElement.NamespaceURI))
                {
                    // neznámy namespace
                    if (!object.Equals(mimeNs, xmlMimes.DocumentElement.NamespaceURI))
                    {
                        throw new Exception("Unknown mimetypes.xml namespace: " + xmlMimes.DocumentElement.NamespaceURI);
                    }
                }
                else
                {
                    // doplnenie namespace
                    xmlMimes.DocumentElement.SetAttribute("xmlns", mimeNs);
                    // Setting the xmlns attribute does not move the already parsed nodes into the
                    // namespace, so the namespaced XPath below would match nothing. Saving and
                    // reloading reparses them in the namespace. This writes to the configuration
                    // file, so a non-writable location ends the load with parseError.
                    xmlMimes.Save(xmlMimetypesPath);
                    xmlMimes = new XmlDocument();
                    xmlMimes.Load(xmlMimetypesPath);
                }

                XmlNamespaceManager ns = new XmlNamespaceManager(xmlMimes.NameTable);
                ns.AddNamespace("mime", mimeNs);
                // Selects every namespaced entry element directly under a namespaced mimetypes
                // element, wherever that element sits.
                XmlNodeList entLst = xmlMimes.SelectNodes("//mime:mimetypes/mime:entry", ns);
                foreach (XmlNode entry in entLst)
                {
                    // A missing extension, mimetype or description attribute throws a
                    // NullReferenceException, which becomes parseError. The extension and MIME
                    // type are lowercased; the description is kept as written.
                    string ext = entry.Attributes["extension"].Value.ToLower();
                    string mimeType = entry.Attributes["mimetype"].Value.ToLower();
                    string desc = entry.Attributes["description"].Value;

                    // Extensions are stored without the dot, e.g. ".PDF" becomes "pdf".
                    if (ext.StartsWith("."))
                    {
                        ext = ext.Substring(1);
                    }

                    // For a repeated MIME type, the last entry's extension and description win.
                    // For a repeated extension, the first entry's MIME type wins (see below).
                    // Example: entries pdf to application/pdf, then pdfa to application/pdf.
                    // GetExtension("application/pdf") gives ".pdfa", while both "pdf" and "pdfa"
                    // map to application/pdf.
                    if (mimeTypesToExts.ContainsKey(mimeType))
                    {
                        mimeTypesToExts[mimeType] = ext;
                    }
                    else
                    {
                        mimeTypesToExts.Add(mimeType, ext);
                    }

                    if (mimeTypesToDescr.ContainsKey(mimeType))
                    {
                        mimeTypesToDescr[mimeType] = desc;
                    }
                    else
                    {
                        mimeTypesToDescr.Add(mimeType, desc);
                    }

                    if (!extsToMimeTypes.ContainsKey(ext))
                    {
                        extsToMimeTypes.Add(ext, mimeType);
                    }
                }

                parseError = "";
            }
            catch (Exception e)
            {
                // Any exception from locating, reading, saving or parsing the file ends up here.
                // The tables stay as filled so far, but the lookups never read them.
                parseError = "AsicFactory.Utils.MimeTypes: mimetypes.xml error=" + e.Message;
            }
        }

        /// <summary>
        /// Z mimetype na príponu
        /// </summary>
        /// <param name="mimeType">mimetype</param>
        /// <returns>prípona s bodkou na začiatku alebo null</returns>
        public static String GetExtension(String mimeType)
        {
            // Rethrows the load failure on every call, so callers see a configuration problem
            // rather than a null result.
            if (!String.IsNullOrWhiteSpace(parseError))
            {
                throw new Exception(parseError);
            }

            // A null argument fails here with a NullReferenceException.
            mimeType = mimeType.ToLower().Trim();

            // Drops MIME parameters, e.g. "Text/Plain; charset=UTF-8" becomes "text/plain". A ';'
            // at index 0 is not treated as a separator, and the string is kept whole.
            int colonPos = mimeType.IndexOf(';');
            if (colonPos > 0)
            {
                mimeType = mimeType.Substring(0, colonPos);
            }

            if (!mimeTypesToExts.ContainsKey(mimeType))
                return null;
            // vracia sa prípona s bodkou
            string ext = mimeTypesToExts[mimeType] as string;
            if (ext == null)
                return null;
            // Stored extensions have no dot, so one is added. For example, "pdf" is returned as
            // ".pdf".
            if (!ext.StartsWith("."))
                ext = "." + ext;
            return ext.ToLower();
        }

        /// <summary>
        /// Z prípony na mimetype
        /// </summary>
        /// <param name="extension">prípona</param>
        /// <returns>mimetype</returns>
        public static String GetMimeType(String extension)
        {
            if (!String.IsNullOrWhiteSpace(parseError))
            {
                throw new Exception(parseError);
            }

            // The dot is removed before trimming, so " .pdf" still holds ".pdf" after Trim and
            // finds no entry, returning null. A null argument throws here.
            if (extension.StartsWith("."))
            {
                extension = extension.Substring(1);
            }

            extension = extension.Trim();

            // Keys are lowercase, so "PDF" and "pdf" find the same entry.
            if (!extsToMimeTypes.ContainsKey(extension.ToLower()))
                return null;

            var mimeType = extsToMimeTypes[extension.ToLower()] as String;
            if (mimeType == null)
                return null;

            return mimeType.ToLower();
        }

        /// <summary>
        /// Získanie popisu mimetype
        /// </summary>
        /// <param name="mimeType">mimetype</param>
        /// <returns>popis</returns>
        public static String GetDescription(String mimeType)
        {
            if (!String.IsNullOrWhiteSpace(parseError))
            {
                throw new Exception(parseError);
            }

            // Same normalization as GetExtension, so "Application/PDF; x=1" and "application/pdf"
            // share a description.
            mimeType = mimeType.ToLower().Trim();

            int colonPos = mimeType.IndexOf(';');
            if (colonPos > 0)
            {
                mimeType = mimeType.Substring(0, colonPos);
            }

            if (!mimeTypesToDescr.ContainsKey(mimeType))
                return null;
            // Returned as written in the file, not lowercased.
            return mimeTypesToDescr[mimeType] as String;
        }
    }
}
