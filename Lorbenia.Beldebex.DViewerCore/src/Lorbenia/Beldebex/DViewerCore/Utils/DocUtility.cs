using System;
using System.IO;
using System.Xml;
using Lorbenia.Beldebex.AuthorizationInfo.Utils.Cades;

namespace Lorbenia.Beldebex.DViewerCore.Utils
{
    /// <summary>
    /// Pomocne metody Documentu a Kontajneru
    /// obsahuje metody na detekciu mimetypu zo vstupneho suboru, transformaciu Stringu na Pole byte[]
    /// a pod.
    /// </summary>
    static class DocUtility
    {
        const string ds = "http://www.w3.org/2000/09/xmldsig#";
        const string xades = "http://uri.etsi.org/01903/v1.3.2#";
        const string xadesv141 = "http://uri.etsi.org/01903/v1.4.1#";
        const string xzep10 = "http://www.lorbenia.sk/ep/signature_formats/xades_beldebex/v1.0";
        const string xzep11 = "http://www.lorbenia.sk/ep/signature_formats/xades_beldebex/v1.1";
        const string xzep20 = "http://www.lorbenia.sk/ep/signature_formats/xades_beldebex/v2.0";
        const string xzepBp10 = "http://www.lorbenia.sk/ep/signature_formats/xades_zepbp/v1.0";
        const string xzepds10 = "http://www.lorbenia.sk/ep/signature_formats/xades_beldebex_data_signatures/v1.0";
        const string xzepds11 = "http://www.lorbenia.sk/ep/signature_formats/xades_beldebex_data_signatures/v1.1";
        const string xzepds20 = "http://www.lorbenia.sk/ep/signature_formats/xades_beldebex_data_signatures/v2.0";
        const string registration = "http://www.lorbenia.sk/ekr/registration/v1.0";
        const string unauthorized = "http://www.lorbenia.sk/ekr/unauthorized/v1.0";
        const string mc = "http://schemas.gov.sk/core/MessageContainer/1.0";
        const string dr = "http://schemas.gov.sk/form/ED.DeliveryReport/1.9";
        const string skTalk = "http://gov.sk/SKTalkMessage";

        /// <summary>
        /// Metoda sluzi na zistenie typu kontajnera/dokumentu obaliu
        /// </summary>
        /// <param name="data">obsah suboru ku zisteniu typu</param>
        /// <returns>docType enum
        /// Unkwnow je nedetekovany
        /// </returns>
        public static DocType GetDocumentType(String data)
        {
            // Any string that decodes as Base64 is treated as binary (zip, S/MIME or CMS);
            // everything else is tried as XML.
            if (IsBase64String(data))
            {
                byte[] dataBytes = Convert.FromBase64String(data);
                if (IsZip(dataBytes))
                {
                    // BELDEBEX-F is tested before ASiC, so a zip that passes both checks is reported as
                    // ZipBeldebexF.
                    if (IsZipBeldebexF(dataBytes))
                    {
                        return DocType.ZipBeldebexF;
                    }
                    else if (IsAsic(dataBytes))
                    {
                        return DocType.Asic;
                    }
                    else
                    {
                        return DocType.Unknown;
                    }
                }
                else if (SMimeObjects.IsSMimeEnvelope(dataBytes))
                {
                    return DocType.Eml;
                }
                else if (IsCades(dataBytes))
                {
                    return DocType.Cades;
                }
                else
                {
                    return DocType.Unknown;
                }
            }
            else
            {
                try
                {
                    XmlDocument doc = CreateXmlDocument(data);
                    // The namespace tests use prefix matching and run in this order; a namespace
                    // beginning with an earlier entry's text gets that entry's type.
                    if (doc.DocumentElement.NamespaceURI.StartsWith(xzep10) ||
                        doc.DocumentElement.NamespaceURI.StartsWith(xzep11) ||
                        doc.DocumentElement.NamespaceURI.StartsWith(xzep20))
                    {
                        return DocType.DataEnvelope;
                    }
                    else if (doc.DocumentElement.NamespaceURI.StartsWith(xzepds10) ||
                            doc.DocumentElement.NamespaceURI.StartsWith(xzepds11) ||
                            doc.DocumentElement.NamespaceURI.StartsWith(xzepds20))
                    {
                        return DocType.DataSignature;
                    }
                    else if (doc.DocumentElement.NamespaceURI.StartsWith(registration))
                    {
                        return DocType.Registration;
                    }
                    else if (doc.DocumentElement.NamespaceURI.StartsWith(mc))
                    {
                        return DocType.MessageContainer;
                    }
                    else if (doc.DocumentElement.NamespaceURI.StartsWith(dr))
                    {
                        return DocType.DeliveryReport;
                    }
                    else if (doc.DocumentElement.NamespaceURI.StartsWith(skTalk))
                    {
                        return DocType.SkTalkMessage;
                    }
                    else
                    {
                        return DocType.Unknown;
                    }

                }
                catch
                {
                    return DocType.Unknown;
                }
            }
        }

        /// <summary>
        /// Metoda pripravi vstupne data; ak ide o XML (aj v base64), vrati jeho textovu podobu
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static String PrepareData(String data)
        {
            // A leading Base64 byte order mark or stray characters before '<' are removed before
            // detection.
            data = Utils.DocUtility.RemoveBOM(data);

            if (IsBase64String(data))
            {
                byte[] dataBytes = Convert.FromBase64String(data);
                try
                {
                    MemoryStream memStreamDoc = new MemoryStream(dataBytes);
                    XmlDocument document = new XmlDocument();
                    document.XmlResolver = null;
                    document.Load(memStreamDoc);
                    // Decoded Base64 that is XML comes back as its markup; anything else comes
                    // back as the input with its byte order mark removed.
                    return document.OuterXml;
                }
                catch
                {
                    return data;
                }
            }
            else
            {
                try
                {
                    XmlDocument doc = CreateXmlDocument(data);
                    
                    return doc.OuterXml;
                }
                catch
                {
                    return data;
                }
            }
        }

        /// <summary>
        /// Odstranenie BOM identifikatora z base64 sifry
        /// </summary>
        /// <param name="input">vypicaci retazecs base64 v Stringu</param>
        /// <returns></returns>
        public static String RemoveBOM(String input)
        {
            // A '<' at position 1 or 2 means one or two leading characters such as a byte order
            // mark; they are dropped. Text with '<' further in is left as it is.
            int start = input.IndexOf('<');
            if (start > 0 && start < 3)
            {
                input = input.Substring(start, input.Length - start);
            }

            // "77u/" is the Base64 form of the UTF-8 byte order mark; repeated marks are all
            // removed.
            while (input.StartsWith("77u/") && input.Length > 0)
            {
                input = input.Substring(4);
            }
            return input;
        }

        /// <summary>
        /// Odstranenie BOM identifikatora z base64 sifry
        /// </summary>
        /// <param name="input">vypicaci retazecs base64 v Stringu</param>
        /// <returns></returns>
        public static Byte[] RemoveBOM(byte[] input)
        {
            // The byte array is round-tripped through Base64 so the same "77u/" check can strip
            // UTF-8 byte order marks; each four Base64 characters are exactly three bytes.
            string inputBase64String = Convert.ToBase64String(input);
            while (inputBase64String.StartsWith("77u/") && inputBase64String.Length > 0)
            {
                inputBase64String = inputBase64String.Substring(4);
            }
            return Convert.FromBase64String(inputBase64String);
        }

        /// <summary>
        /// Metoda slúži na vytvorenie XmlDocumentu zo vstupneho polazadu byte[]
        /// </summary>
        /// <param name="data">byte[] </param>
        /// <returns>XmlDocument</returns>
        public static XmlDocument CreateXmlDocument(byte[] data)
        {
            XmlDocument doc = new XmlDocument();
            // External resolution is off on both reader and document, so DTDs and external
            // entities are not fetched.
            XmlTextReader reader = new XmlTextReader(new MemoryStream(Utils.DocUtility.RemoveBOM(data)), new NameTable());
            reader.Normalization = true;
            reader.XmlResolver = null;
            doc.XmlResolver = null;
            // Whitespace is preserved so the markup stays as received, which signature checks over
            // the XML rely on.
            doc.PreserveWhitespace = true;
            doc.Load(reader);
            return doc;
        }

        /// <summary>
        /// Metoda slúži na vytvorenie XmlDocumentu zo vstupneho Stringu
        /// </summary>
        /// <param name="doc">string</param>
        /// <returns></returns>
        public static XmlDocument CreateXmlDocument(string doc)
        {
            XmlDocument xmlDoc = new XmlDocument();
            XmlTextReader reader = new XmlTextReader(new StringReader(RemoveBOM(doc)), new NameTable());
            reader.Normalization = true;
            reader.XmlResolver = null;
            xmlDoc.XmlResolver = null;
            xmlDoc.PreserveWhitespace = true;
            xmlDoc.Load(reader);
            return xmlDoc;
        }

        public static String GetDocumentVersion(XmlElement xDoc)
        {
            // The version is the last path segment of the root namespace, e.g.
            // ".../xades_beldebex/v1.1" gives "v1.1".
            string docVersion = xDoc.NamespaceURI.Substring(xDoc.NamespaceURI.LastIndexOf('/') + 1);
            return docVersion;
        }
        
        /// <summary>
        /// Metoda slúži na vytvorenie XmlNamespaceManageru
        /// pridá reflslne namespacy (ds, xades, xadesv141)
        /// </summary>
        /// <param name="xDoc">XmlDocument do ktorého bude pridany namespace</param>
        /// <returns>XmlNamespaceManager</returns>
        public static XmlNamespaceManager CreateXmlNamespaceManager(XmlDocument xDoc)
    	{
            XmlNamespaceManager xmlNamespaceManager = new XmlNamespaceManager(xDoc.NameTable);
            xmlNamespaceManager.AddNamespace("ds", ds);
    		xmlNamespaceManager.AddNamespace("xades", xades);
    		xmlNamespaceManager.AddNamespace("xadesv141", xadesv141);
            xmlNamespaceManager.AddNamespace("asic", AsicFactory.AsicNs);
            xmlNamespaceManager.AddNamespace("manifest", AsicFactory.OdfManifestNs);

    		return xmlNamespaceManager;
    	}

        /// <summary>
        /// Metoda slúži na pridávanie namespaceov do XmlNamespaceManager
        /// </summary>
        /// <param name="xmlNamespaceManager">objekt do ktorého sa pridáva namespace</param>
        /// <param name="name">názov</param>
        /// <param name="version">verzia</param>
        public static void AddNamespace(XmlNamespaceManager xmlNamespaceManager, string name, string version)
        {
            // An unknown name or version pair leaves the address empty, and the prefix is then
            // bound to the empty string.
            string nsAddress = "";

            if (name == "xzep" && version == "v1.0")
            {
                nsAddress = DocUtility.xzep10;
            }
            else if (name == "xzep" && version == "v1.1")
            {
                nsAddress = DocUtility.xzep11;
            }
            else if (name == "xzep" && version == "v2.0")
            {
                nsAddress = DocUtility.xzep20;
            }
            else if (name == "xzep" && version == "BPv1.0")
            {
                nsAddress = DocUtility.xzepBp10;
            }
            else if (name == "xzepds" && version == "v1.0")
            {
                nsAddress = DocUtility.xzepds10;
            }
            else if (name == "xzepds" && version == "v1.1")
            {
                nsAddress = DocUtility.xzepds11;
            }
            else if (name == "xzepds" && version == "v2.0")
            {
                nsAddress = DocUtility.xzepds20;
            }
            else if (name == "registration")
            {
                nsAddress = DocUtility.registration;
            }
            else if (name == "unauthorized" && version == "v1.0")
            {
                nsAddress = DocUtility.unauthorized;
            }
            else if (name == "mc")
            {
                nsAddress = DocUtility.mc;
            }
            else if (name == "dr")
            {
                nsAddress = DocUtility.dr;
            }
            else if (name == "sktalk")
            {
                nsAddress = DocUtility.skTalk;
            }

            // Any earlier binding of the same prefix to this address is removed before adding it
            // again.
            xmlNamespaceManager.RemoveNamespace(name, nsAddress);
            xmlNamespaceManager.AddNamespace(name, nsAddress);
        }

        /// <summary>
        /// Metoda slúži na test, či data sú base64 alebo nie
        /// </summary>
        /// <param name="s">string, kt. treba otestovať</param>
        /// <returns>true - base64; false - nie je</returns>
        public static bool IsBase64String(String s)
        {
            try
            {
                // Throws on null input. Empty or whitespace text decodes to nothing, so it counts
                // as Base64.
                s = s.Trim();
                Convert.FromBase64String(s);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Metóda slúži na test, či data v byte[] sú zip alebo nie
        /// </summary>
        /// <param name="data">dáta v byte[]</param>
        /// <returns>true - zip; false - nie je</returns>
        public static bool IsZip(byte[] data)
        {
            try
            {
                // Only tests that the zip structure opens; the entries are not read.
                ZipStorer zipFile = ZipStorer.Open(new MemoryStream(data), FileAccess.Read);
                zipFile.Close();
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Metóda slúži na test, či data v byte[] sú zip a zároveň beldebex F alebo nie
        /// </summary>
        /// <param name="data">dáta v byte[]</param>
        /// <returns>true - zipzepF; false - nie je</returns>
        public static bool IsZipBeldebexF(byte[] data)
        {
            try
            {
                // Counts as BELDEBEX-F only if it initialises, holds at least one signature or
                // integrity signature, and has a MIME type.
                ZipBeldebexF zipFile = new ZipBeldebexF(data, "");
                if (!zipFile.IsInitialized())
                {
                    return false;
                }
                if (zipFile.Signatures.Count == 0 && zipFile.IntegritySignatures.Count == 0)
                {
                    return false;
                }
                else if (zipFile.GetMime() == null)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Metóda slúži na test, či data v byte[] sú zip asic alebo nie
        /// </summary>
        /// <param name="data">dáta v byte[]</param>
        /// <returns>true - asic; false - nie je</returns>
        public static bool IsAsic(byte[] data)
        {
            try
            {
                AsicFactory asicFactory = new AsicFactory();
                asicFactory.Initialize(data);
                if (asicFactory.IsInitialized())
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Metóda slúži na test, či data v byte[] sú cades alebo nie
        /// </summary>
        /// <param name="data">dáta v byte[]</param>
        /// <returns>true - cades; false - nie je</returns>
        public static bool IsCades(byte[] data)
        {
            try
            {
                // Any data that parses as CMS ContentInfo counts as CAdES; other content types are
                // not rejected.
                Lorbenia.Beldebex.BCCrypto.Cms.CmsUtilities.ReadContentInfo(data);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Metoda zaokruhluje velkost suboru
        /// </summary>
        /// <param name="value"></param>
        /// <param name="decimalPlaces"></param>
        /// <returns></returns>
        public static String RoundFileSize(int value, int decimalPlaces = 0)
        {
            long kiloByte = 1024;
            long megaByte = kiloByte * 1024;
            long gigaByte = megaByte * 1024;
            long teraByte = gigaByte * 1024;

            // Every unit is computed and the largest one above 1 after rounding wins, e.g. 1536
            // bytes gives 1.5 KB with one decimal place and "2 KB" with none.
            double terabyte = Math.Round((Double)value / teraByte, decimalPlaces);
            double gigabyte = Math.Round((Double)value / gigaByte, decimalPlaces);
            double megabyte = Math.Round((Double)value / megaByte, decimalPlaces);
            double kilobyte = Math.Round((Double)value / kiloByte, decimalPlaces);

            // The tests are strict, so exactly 1024 bytes gives "1 KB" only through the
            // rounded-above-1 case being false; it falls through to "1024 B".
            if (terabyte > 1)
            {
                return String.Format("{0} TB", terabyte);
            }
            else if (gigabyte > 1)
            {
                return String.Format("{0} GB", gigabyte);
            }
            else if (megabyte > 1)
            {
                return String.Format("{0} MB", megabyte);
            }
            else if (kilobyte > 1)
            {
                return String.Format("{0} KB", kilobyte);
            }
            else
            {
                return String.Format("{0} B", Math.Round((Double)value, decimalPlaces));
            }
        }

    }
}
