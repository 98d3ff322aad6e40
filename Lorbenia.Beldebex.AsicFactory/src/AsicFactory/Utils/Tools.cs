/*
 * Static helpers for the ASiC code. They parse XML from bytes or text without resolving external
 * resources, and set up a namespace manager with fixed prefixes. They load embedded XSD schemas by
 * name suffix and compare byte arrays. They hash data and map hash names to and from the W3C XML
 * signature algorithm URIs. They also normalize, compare, escape and decode file paths and URIs,
 * and strip bytes before the first tag. The helpers share no state. MimeTypes uses UriDecode to
 * turn the assembly location into a file path.
 */
using Lorbenia.Beldebex.AsicFactory;
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using Lorbenia.Beldebex.BCCrypto.Crypto;
using Lorbenia.Beldebex.BCCrypto.Crypto.Digests;

namespace Lorbenia.Beldebex.AsicFactory.Utils
{
    internal class Tools
    {
        /// <summary>
        /// Vytvorenie xmlDoc z buajtového poa
        /// </summary>
        /// <param name="data">vstupné dáta</param>
        /// <returns>XmlDoc</returns>
        public static XmlDocument CreateXmlDocument(byte[] data)
        {
            XmlDocument xmlDoc = new XmlDocument();
            // Byte input is read from a stream with its own NameTable. Unlike the string overload,
            // this one turns on Normalization and does not wrap parse errors.
            XmlTextReader reader = new XmlTextReader(new MemoryStream(data), new NameTable());
            reader.XmlResolver = null;
            reader.Normalization = true;
            // Keeps whitespace-only text nodes, so the loaded document still holds the input's
            // layout when it is serialized again.
            xmlDoc.PreserveWhitespace = true;
            xmlDoc.Load(reader);
            return xmlDoc;
        }

        /// <summary>
        /// Vytvorenie XML dokumentu z stringu
        /// </summary>
        /// <param name="doc">ako string</param>
        /// <returns>ako XmlDocument</returns>
        public static XmlDocument CreateXmlDocument(string doc)
        {
            // Null or empty text is rejected up front. Parse errors are rethrown with an "Invalid
            // input document" prefix, and only their message is kept.
            if (String.IsNullOrEmpty(doc))
                throw new Exception("No input document specified.");
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                XmlTextReader reader = new XmlTextReader(new StringReader(doc), new NameTable());
                reader.XmlResolver = null;
                xmlDoc.PreserveWhitespace = true;
                xmlDoc.Load(reader);
                return xmlDoc;
            }
            catch (Exception e)
            {
                throw new Exception("Invalid input document: " + e.Message);
            }
        }

        /// <summary>
        /// Vytvorenie NamespaceManagera pre príslušný XmlDocument
        /// </summary>
        /// <param name="xDoc"></param>
        /// <returns></returns>
        public static System.Xml.XmlNamespaceManager CreateXmlNamespaceManager(XmlDocument xDoc)
        {
            // The manager must share the document's NameTable, or XPath queries with these
            // prefixes will not match the document's nodes. Each prefix is bound to a namespace
            // constant from AsicFactoryBase.
            XmlNamespaceManager xnm = new XmlNamespaceManager(xDoc.NameTable);
            xnm.AddNamespace("ds", AsicFactoryBase.DsNs);
            xnm.AddNamespace("xades", AsicFactoryBase.XadesNs);
            xnm.AddNamespace("asic", AsicFactoryBase.AsicNs);
            xnm.AddNamespace("manifest", AsicFactoryBase.OdfManifestNs);
            xnm.AddNamespace("xzep", AsicFactoryBase.XBeldebexNs);
            return xnm;
        }

        /// <summary>
        /// Vrati ASiC schému
        /// </summary>
        /// <returns></returns>
        public static string GetAsicManifestSchema()
        {
            // Each Get...Schema method passes a file-name suffix to getSchemaResource.
            return getSchemaResource("ASiCManifest.xsd");
        }

        /// <summary>
        /// Vrati XAdES schému
        /// </summary>
        /// <returns></returns>
        public static string GetXadesSignaturesSchema()
        {
            return getSchemaResource("XAdESSignatures.xsd");
        }

        /// <summary>
        /// Vrati schému manifestu OpenDocument
        /// </summary>
        /// <returns></returns>
        public static string GetOdfManifestSchema()
        {
            return getSchemaResource("OdfManifest.xsd");
        }

        /// <summary>
        /// Vrati DS schému (xmldsigsig)
        /// </summary>
        /// <returns></returns>
        public static string GetDsSchema()
        {
            return getSchemaResource("xmldsig-core-schema.xsd");
        }

        /// <summary>
        /// Vrati schému zo zdrojov assembly
        /// </summary>
        /// <param name="fileName">koniec mena zdroja</param>
        /// <returns></returns>
        private static string getSchemaResource(string fileName)
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            string[] resources = assembly.GetManifestResourceNames();
            string strSchema = null;

            // Embedded resource names carry a namespace prefix, so only the ending is compared.
            // The first match in the order GetManifestResourceNames returns is used.
            foreach (string resource in resources)
            {
                if (resource.EndsWith(fileName))
                {
                    strSchema = resource;
                    break;
                }
            }
            // No resource with that ending throws, rather than returning null.
            if (String.IsNullOrEmpty(strSchema))
            {
                throw new Exception("Unable to retrieve resource.");
            }

            Stream strm = assembly.GetManifestResourceStream(strSchema);
            XmlDocument xdoc = new XmlDocument() { PreserveWhitespace = true };
            // The schema is parsed and returned as OuterXml. The string is a reserialization that
            // keeps whitespace, not the raw resource bytes.
            xdoc.Load(strm);
            return xdoc.OuterXml;
        }

        /// <summary>
        /// Porovna byte[] array
        /// </summary>
        /// <param name="arrayA"></param>
        /// <param name="arrayB"></param>
        /// <returns></returns>
        public static bool CompareByteArrays(byte[] arrayA, byte[] arrayB)
        {
            // Two nulls count as equal. A single null is never equal to an array, even an empty
            // one.
            if (arrayA == null && arrayB == null)
                return true;
            if (arrayA == null || arrayB == null)
                return false;
            if (arrayA.Length != arrayB.Length)
                return false;
            // Equal-length arrays have equal Base64 strings exactly when every byte matches. For
            // example, {1,2} and {1,3} encode to "AQI=" and "AQM=".
            string strArrayA = Convert.ToBase64String(arrayA);
            string strArrayB = Convert.ToBase64String(arrayB);
            return (strArrayA == strArrayB);
        }

        /// <summary>
        /// Vyhodnot digest
        /// </summary>
        /// <param name="source"></param>
        /// <param name="digestAlg"></param>
        /// <returns></returns>
        public static byte[] ComputeDigest(byte[] source, string digestAlg)
        {
            // A null source returns null without choosing an algorithm.
            if (source == null)
                return null;
            
            IDigest hashAlg = null;
            // Matches the exact W3C identifier strings for SHA-1, SHA-256, SHA-384 and SHA-512.
            // Any other value, including null or a differently cased URI, silently falls back to
            // SHA-256.
            switch (digestAlg)
            {
                case "http://www.w3.org/2000/09/xmldsig#sha1":
                    hashAlg = new Sha1Digest();
                    break;
                case "http://www.w3.org/2001/04/xmlenc#sha256":
                    hashAlg = new Sha256Digest();
                    break;
                case "http://www.w3.org/2001/04/xmldsig-more#sha384":
                    hashAlg = new Sha384Digest();
                    break;
                case "http://www.w3.org/2001/04/xmlenc#sha512":
                    hashAlg = new Sha512Digest();
                    break;
                default:
                    hashAlg = new Sha256Digest();
                    break;
            }

            hashAlg.BlockUpdate(source, 0, source.Length);
            // Output length follows the algorithm: 20 bytes for SHA-1, 32 for SHA-256, 48 for
            // SHA-384 and 64 for SHA-512.
            byte[] hash = new byte[hashAlg.GetDigestSize()];
            hashAlg.DoFinal(hash, 0);
            return hash;
        }

        /// <summary>
        /// Vrati URI pre zadane meno hashovacieho algoritmu
        /// </summary>
        /// <param name="digestAlgName"></param>
        /// <returns></returns>
        public static string GetDigestAlgorithmUri(string digestAlgName)
        {
            string uri = "";
            // Matching ignores case: "sha-256" becomes "SHA-256" and maps to the SHA-256 URI. An
            // unknown name returns an empty string, and a null name throws a
            // NullReferenceException.
            switch(digestAlgName.ToUpper())
            {
                case "SHA1": case "SHA-1": case "SHA":
                    uri = "http://www.w3.org/2000/09/xmldsig#sha1"; break;
                case "SHA256": case "SHA-256":
                    uri = "http://www.w3.org/2001/04/xmlenc#sha256"; break;
                case "SHA384": case "SHA-384":
                    uri = "http://www.w3.org/2001/04/xmldsig-more#sha384"; break;
                case "SHA512": case "SHA-512":
                    uri = "http://www.w3.org/2001/04/xmlenc#sha512"; break;
            }

            return uri;
        }

        /// <summary>
        /// Vrati meno hashovacieho algoritmu pre zadane URI
        /// </summary>
        /// <param name="digestAlgUri"></param>
        /// <returns></returns>
        public static string GetDigestAlgorithmName(string digestAlgUri)
        {
            string name = "";
            // The inverse of GetDigestAlgorithmUri, but matching is exact and case-sensitive.
            // Names come back without a hyphen, e.g. "SHA256", and an unknown URI gives an empty
            // string.
            switch(digestAlgUri)
            {
                case "http://www.w3.org/2000/09/xmldsig#sha1":
                    name = "SHA1"; break;
                case "http://www.w3.org/2001/04/xmlenc#sha256":
                    name = "SHA256"; break;
                case "http://www.w3.org/2001/04/xmldsig-more#sha384":
                    name = "SHA384"; break;
                case "http://www.w3.org/2001/04/xmlenc#sha512":
                    name = "SHA512"; break;
            }
            return name;
        }

        /// <summary>
        /// Kontrola a normalizácia mena súboru/URI cesty
        /// </summary>
        /// <param name="uri">vstupné meno súboru/URI cesta</param>
        /// <param name="isPath">ak false, URI sa dekóduje</param>
        /// <returns></returns>
        public static string NormalizeUri(string uri, bool isPath=true)
        {
            // Backslashes become forward slashes before the check, e.g. "dir\a.xml" becomes
            // "dir/a.xml". The invalid-character check then runs on the still-encoded text.
            uri = uri.Replace('\\', '/');
            if (uri.IndexOfAny(Path.GetInvalidPathChars()) != -1)
            {
                throw new Exception("AsicFactory.Tools.Utils.Normalize 1: Filename contains invalid characters.");
            }
            
            if (!isPath)
            {
                // Percent-decoding happens only when isPath is false, e.g. "a%20b.xml" becomes "a
                // b.xml".
                uri = UriDecode(uri);
            }

            return uri;
        }

        /// <summary>
        /// Porovnanie ciest
        /// </summary>
        /// <param name="path1">cesta 1</param>
        /// <param name="path2">cesta 2</param>
        /// <returns>true ak sa rovnajú</returns>
        public static bool ComparePaths(string path1, string path2)
        {
            // Both paths are normalized without decoding and stripped of leading slashes, then
            // compared without regard to case. So "/META-INF/a.xml" equals "meta-inf\A.xml", but
            // "a%20b" does not equal "a b".
            path1 = NormalizeUri(path1);
            path2 = NormalizeUri(path2);
            path1 = path1.TrimStart(new char[] { '/' });
            path2 = path2.TrimStart(new char[] { '/' });
            return (0 == String.Compare(path1, path2, true)); 
        }

        /// <summary>
        /// Prevedie znaky, ktoré Uri konstruktor neprevedie a v enkódnutom tvare neprejdu kontrolou cez API
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string UriEncode(string str)
        {
            // EscapeUriString leaves '#', '?', '[' and ']' unescaped, so the regex encodes each of
            // them afterwards. For example, "a#b.xml" becomes "a%23b.xml".
            return Regex.Replace(Uri.EscapeUriString(str), @"([#?\[\]])", new MatchEvaluator(escapeReservedCharacters));
        }

        /// <summary>
        /// Dekodovanie URI
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string UriDecode(string str)
        {
            // Decodes every percent sequence, including the ones UriEncode adds, so "a%23b.xml"
            // returns to "a#b.xml".
            return Uri.UnescapeDataString(str);
        }

        /// <summary>
        /// Zakóduje problematické znaky pre URI
        /// </summary>
        /// <param name="m"></param>
        /// <returns></returns>
        private static string escapeReservedCharacters(Match m)
        {          
            // Takes the character code in lowercase hex with two digits, so '?' becomes "%3f".
            return '%' + Convert.ToUInt16(m.Value[0]).ToString("x2", CultureInfo.InvariantCulture);           
        }
        
        /// <summary>
        /// Zmaže BOM a ostatné znaky pred prvým tagom
        /// </summary>
        /// <param name="inputData"></param>
        internal static byte[] RemoveBOM(byte[] inputData)
        {
            // A UTF-8 BOM decodes to a U+FEFF character ahead of the first '<'. That character and
            // any other leading text are cut off, and GetBytes writes no BOM back. When '<' is
            // first or absent, the text is kept whole but is still re-encoded.
            string stringText = UTF8Encoding.UTF8.GetString(inputData);
            int firstTag = stringText.IndexOf('<');
            if (firstTag > 0)
            {
                stringText = stringText.Substring(firstTag, stringText.Length - firstTag);
            }

            return UTF8Encoding.UTF8.GetBytes(stringText);
        }
    }
}
