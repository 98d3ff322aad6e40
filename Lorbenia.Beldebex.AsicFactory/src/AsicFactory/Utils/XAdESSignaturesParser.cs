/*
 * Extracts XAdES signature data from a signed XML string or from the signature XML files inside an
 * ASiC zip container. All the work happens during construction: initialize selects the
 * ds:Signature elements, and processSignatureElements turns each one into a Signature. A Signature
 * holds the Id, the signing certificate in base64, the signed data object references, a signature
 * version and product infos. The signing certificate is found by hashing the KeyInfo certificates
 * and matching the hashes against the XAdES CertDigest values. Every XPath query uses the shared
 * nsMgr field, which initialize sets before any helper runs. Errors never leave the constructors;
 * they are stored in ErrorMessage, and IsInitialized stays false.
 */
using Lorbenia.Beldebex.BCCrypto.Asn1;
using Lorbenia.Beldebex.BCCrypto.Asn1.Cms;
using Lorbenia.Beldebex.BCCrypto.Asn1.Cms.Ecc;
using Lorbenia.Beldebex.BCCrypto.Asn1.Nist;
using Lorbenia.Beldebex.BCCrypto.Asn1.Oiw;
using Lorbenia.Beldebex.BCCrypto.Asn1.TeleTrust;
using Lorbenia.Beldebex.BCCrypto.Asn1.X509;
using Lorbenia.Beldebex.BCCrypto.Asn1.X9;
using Lorbenia.Beldebex.BCCrypto.Crypto;
using Lorbenia.Beldebex.BCCrypto.Crypto.Digests;
using Lorbenia.Beldebex.BCCrypto.Crypto.Encodings;
using Lorbenia.Beldebex.BCCrypto.Crypto.Engines;
using Lorbenia.Beldebex.BCCrypto.Crypto.Generators;
using Lorbenia.Beldebex.BCCrypto.Crypto.Paddings;
using Lorbenia.Beldebex.BCCrypto.Crypto.Parameters;
using Lorbenia.Beldebex.BCCrypto.Math;
using Lorbenia.Beldebex.BCCrypto.Math.EC;
using Lorbenia.Beldebex.BCCrypto.Security;
using Lorbenia.Beldebex.BCCrypto.X509;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;

namespace Lorbenia.Beldebex.AsicFactory.Utils
{
    /// <summary>
    /// Each parser is used once: its result is fixed when construction ends, so callers should
    /// check IsInitialized before reading Signatures.
    /// </summary>
    public class XAdESSignaturesParser
    {
        /// <summary>
        /// Becomes true only after every signature has been processed without an exception.
        /// </summary>
        private bool isInitialized = false;

        /// <summary>
        /// The parsed signed XML; it stays null on the ASiC path, where each signature file is
        /// loaded into its own local document.
        /// </summary>
        protected XmlDocument signedDoc = null;
        /// <summary>
        /// Shared by every XPath query in the helpers; on the ASiC path it is built from the first
        /// signature file and reused for the later ones.
        /// </summary>
        protected XmlNamespaceManager nsMgr = null;
        /// <summary>
        /// Holds the container bytes on the ASiC path and stays null on the XML path.
        /// </summary>
        protected MemoryStream msAsicFile = null;

        /// <summary>
        /// Stays null if the XML path fails before assignment; on the ASiC path it may hold
        /// signatures from the files processed before a failure.
        /// </summary>
        private List<Signature> signatures = null;
        /// <summary>
        /// Holds the prefix "initialize: " plus the full text of the caught exception; null on
        /// success.
        /// </summary>
        private string errorMessage = null;

        /// <summary>
        /// Parsing runs inside the constructor, so a finished object already holds either the
        /// signatures or an error message.
        /// </summary>
        public XAdESSignaturesParser(string signedXml)
        {
            initialize(signedXml, null);
        }

        /// <summary>
        /// Parses the string the same way as the single-argument overload.
        /// </summary>
        public XAdESSignaturesParser(string signedXml, string corrIdentifier)
        {
            initialize(signedXml, null);
        }

        /// <summary>
        /// Treats the bytes as a zip-based ASiC container and reads only its META-INF signature
        /// files.
        /// </summary>
        public XAdESSignaturesParser(byte[] asicFile)
        {
            initialize(null, asicFile);
        }

        public XAdESSignaturesParser(byte[] asicFile, string corrIdentifier)
        {
            initialize(null, asicFile);
        }

        internal bool IsInitialized
        {
            get { return isInitialized; }
        }

        internal List<Signature> Signatures
        {
            get { return signatures; }
        }

        public string ErrorMessage
        {
            get { return errorMessage; }
        }

        /// <summary>
        /// Gets the number of signatures.
        /// </summary>
        /// <returns></returns>
        public int GetNumberOfSignatures()
        {
            // On the XML path this counts top-level signatures only, because countersignatures are
            // filtered out during parsing.
            return signatures.Count;
        }

        /// <summary>
        /// A feldolgozás elindítása.
        /// </summary>
        /// <param name="doc">Aláírt XML.</param>
        /// <param name="asicFile">ASiC fájl.</param>
        private void initialize(string doc, byte[] asicFile)
        {
            // ha már fel volt dolgozva, akkor ne csináljuk meg újra
            if (isInitialized) { return; }

            // Any exception from XML loading, zip reading, certificate matching or base64 decoding
            // lands in the catch below, so one bad signature fails the whole parse.
            try
            {
                XmlNodeList sigNodes = null;

                if (doc != null)
                {
                    signedDoc = Tools.CreateXmlDocument(doc);
                    nsMgr = Tools.CreateXmlNamespaceManager(signedDoc);

                    // The ancestor test keeps ds:Signature elements nested inside
                    // xades:CounterSignature out of the result.
                    sigNodes = signedDoc.SelectNodes("//ds:Signature[not(ancestor::xades:CounterSignature)]", nsMgr);
                    if (sigNodes == null) { throw new Exception("0 signatures"); }

                    signatures = processSignatureElements(sigNodes);

                }
                else if (asicFile != null)
                {
                    // Wrapping the bytes in a stream lets ZipStorer read the zip central
                    // directory.
                    msAsicFile = new MemoryStream(asicFile);
                    signatures = new List<Signature>();

                    foreach (var item in processAsicFile(msAsicFile))
                    {
                        XmlDocument signaturesXmlDoc = Tools.CreateXmlDocument(item.Value);

                        // Namespace prefixes come from the first signature file only; later files
                        // are queried with the same manager.
                        if (nsMgr == null)
                        {
                            nsMgr = Tools.CreateXmlNamespaceManager(signaturesXmlDoc);
                        }

                        // First looks for ds:Signature elements directly under the root element,
                        // as in a wrapper holding several signatures. Only if none exist does it
                        // fall back to any ds:Signature anywhere in the document, and that
                        // fallback has no countersignature filter.
                        sigNodes = signaturesXmlDoc.SelectNodes("*/ds:Signature", nsMgr);
                        if (sigNodes != null && sigNodes.Count == 0)
                        {
                            sigNodes = signaturesXmlDoc.SelectNodes("//ds:Signature", nsMgr);
                        }
                            

                        signatures.AddRange(processSignatureElements(sigNodes));
                    }



                }


                // Reached only when every file and every signature has been processed.
                isInitialized = true;
            }
            catch (Exception exc)
            {
                // isInitialized is reset explicitly so the object reads as failed.
                errorMessage = "initialize: " + exc.ToString();
                isInitialized = false;
            }
        }

        /// <summary>
        /// A csomó aláírás elemeinek a feldolgozása.
        /// </summary>
        /// <param name="sigNodes">Az aláírás csomópontok</param>
        /// <returns>A feldolgozott aláírások listája.</returns>
        private List<Signature> processSignatureElements(XmlNodeList sigNodes)
        {
            // Output order follows the document order of sigNodes; a null node list gives an empty
            // list.
            List<Signature> signaturesResult = new List<Signature>();

            if(sigNodes != null)
            {
                foreach (XmlNode sigNode in sigNodes)
                {
                    // Throws when no certificate can be matched, which aborts the whole parse in
                    // initialize.
                    byte[] signingCert = getSigningCertificate(sigNode);
                    // The decoded DER bytes are re-encoded, so the stored value carries no line
                    // breaks from the XML text.
                    String signingCertB64 = Convert.ToBase64String(signingCert);

                    Signature signature = new Signature(
                        getAttributeValue(sigNode, "Id"),
                        signingCertB64,
                        getDataObjectList(sigNode),
                        getSignatureVersion(sigNode),
                        getProductInfos(sigNode)
                    );

                    signaturesResult.Add(signature);

                }
            }

            return signaturesResult;

        }


        /// <summary>
        /// Az ASiC konténer feldolgozása.
        /// </summary>
        /// <param name="msASiC">MemoryStream, amely tárolja a feldolgozandó ASiC konténert.</param>
        /// <returns></returns>
        private Dictionary<string, string> processAsicFile(MemoryStream msASiC)
        {
            // Keyed by the entry path inside the zip; if a container lists the same path twice,
            // Add throws, and initialize catches it.
            Dictionary<string, string> foundSignedXmls = new Dictionary<string, string>();

            // Az eredeti fájl content-jét tartalmazó állomány megnyitása.
            ZipStorer zip = ZipStorer.Open(msASiC, FileAccess.Read);

            // A tömörített fájlok adatait tartalmazó lista elkérése.
            List<ZipStorer.ZipFileEntry> dir = zip.ReadCentralDir();

            // Entries are filtered by name only, case-sensitively. The path must start with
            // META-INF/, with or without a leading ./, must contain "signatures" and must end in
            // ".xml". For example, META-INF/signatures001.xml passes and META-INF/manifest.xml is
            // skipped.
            foreach (ZipStorer.ZipFileEntry signatureFileEntry in dir)
            {
                //META-INF könyvtáron belül.
                if (signatureFileEntry.FilenameInZip.StartsWith("./META-INF/")
                    || signatureFileEntry.FilenameInZip.StartsWith("META-INF/"))
                {
                    // == ellenőrzés, hogy XML-e
                    if (signatureFileEntry.FilenameInZip.Contains("signatures")
                        && signatureFileEntry.FilenameInZip.EndsWith(".xml"))
                    {
                        // XML mentése
                        MemoryStream msSignatureXml = new MemoryStream();
                        zip.ExtractFile(signatureFileEntry, msSignatureXml);
                        // Closing before ToArray is fine, because MemoryStream.ToArray still
                        // returns the contents after the stream is closed.
                        msSignatureXml.Close();

                        // The file is decoded as UTF-8 whatever encoding its XML declaration
                        // names.
                        string xmlTxt = System.Text.Encoding.UTF8.GetString(msSignatureXml.ToArray());

                        foundSignedXmls.Add(signatureFileEntry.FilenameInZip, xmlTxt);
                    }
                }
            }

            return foundSignedXmls;
        }

        /// <summary>
        /// Lekérdezi a megadott nevű attribútum értékét a listából.
        /// Ha nem létezik, akkor üres stringet ad vissza.
        /// </summary>
        /// <param name="node"></param>
        /// <param name="attributName"></param>
        /// <returns></returns>
        internal string getAttributeValue(XmlNode node, string attributName)
        {
            // Returns an empty string, not null, for a missing node or attribute, so callers can
            // compare or concatenate without null checks.
            string attrValue = "";
            if (node != null && node.Attributes.GetNamedItem(attributName) != null)
            {
                attrValue = node.Attributes.GetNamedItem(attributName).Value;
            }

            return attrValue;
        }

        /// <summary>
        /// Az aláíró tanusítvány visszaadása.
        /// 
        /// Ha egyetlen CertDigest van, akkor a hozzá illő KeyInfo tanusítvánnyal térünk vissza.
        /// Ha egyetlen KeyInfo tanusítvány van, akkor az első illeszkedő tanusítvánnyal.
        /// Egyébként az egyetlen illeszkedő végfelhasználói tanusítvánnyal; ha ez nem egyértelmű,
        /// akkor hibával térünk vissza.
        /// </summary>
        /// <param name="sigNode"></param>
        /// <returns></returns>
        private byte[] getSigningCertificate(XmlNode sigNode)
        {
            // Collects every certificate in KeyInfo, chain certificates included, not only the
            // signer's.
            XmlNodeList x509datas = sigNode.SelectNodes(
                ".//ds:KeyInfo/ds:X509Data/ds:X509Certificate",
                nsMgr
            );

            // Both KeyInfo certificates and CertDigest values are required; without either one no
            // match is possible.
            if (x509datas.Count == 0) { throw new Exception("Signing certificate not found"); }

            XmlNodeList certDigests = sigNode.SelectNodes(
                "ds:Object/xades:QualifyingProperties/xades:SignedProperties/" +
                "xades:SignedSignatureProperties/xades:SigningCertificate/xades:Cert/xades:CertDigest",
                nsMgr
            );

            if (certDigests.Count == 0) { throw new Exception("Signing certificate not found"); }

            // With a single CertDigest, whichever KeyInfo certificate hashes to it is taken as the
            // signer.
            if (certDigests.Count == 1)
            {
                // xades
                byte[] signingCert = testCertDigest(x509datas, certDigests[0]);
                if (signingCert == null) { throw new Exception("Inconsistent KeyInfo and SigningCertificate."); }

                return signingCert;
            }
            else
            {
                // With several CertDigests but one certificate, the first CertDigest that matches
                // that certificate decides.
                if (x509datas.Count == 1)
                {
                    foreach (XmlNode certDigest in certDigests)
                    {
                        // xades
                        byte[] signingCert = testCertDigest(x509datas, certDigest);
                        if (signingCert != null && signingCert.Length > 0) { return signingCert; }
                    }

                    throw new Exception("Inconsistent KeyInfo and SigningCertificate.");
                }
                else
                {
                    // xades
                    byte[] firstEndUserCert = null;
                    int endUserCertCount = 0;

                    // With several of each, every CertDigest is matched, and a hit counts only if
                    // it looks like an end-user certificate. For example, if three CertDigests
                    // match a leaf, an intermediate and a root, only the leaf counts, and it is
                    // returned.
                    foreach (XmlNode certDigest in certDigests)
                    {
                        byte[] cert = testCertDigest(x509datas, certDigest);

                        if (cert != null && isEndUserCertificate(cert))
                        {
                            // Overwritten on each hit; the value is used only when there was
                            // exactly one hit.
                            firstEndUserCert = cert;
                            ++endUserCertCount;
                        }
                    }

                    // Zero or several end-user matches count as ambiguous and fall through to the
                    // exception.
                    if (endUserCertCount == 1) { return firstEndUserCert; }

                    throw new Exception("Inconsistent KeyInfo and SigningCertificate.");
                }
            }
        }

        /// <summary>
        /// Key usage bits follow the X.509 order: index 0 is digitalSignature, 1 is nonRepudiation
        /// and 5 is keyCertSign.
        /// </summary>
        private bool isEndUserCertificate(byte[] certificate)
        {
            X509Certificate bCert = new X509Certificate(X509CertificateStructure.GetInstance(Asn1Object.FromByteArray(certificate)));

            bool[] keyUsage = bCert.GetKeyUsage();

            // The key must allow digital signature or non-repudiation to count as a signing key.
            if (keyUsage[0] || keyUsage[1])
            {
                // A certificate that may sign certificates, or whose basic constraints return
                // anything but -1, is treated as a CA and rejected.
                if (!keyUsage[5] && bCert.GetBasicConstraints() == -1)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Reads the first xzep:SignatureVersion under a ds:SignatureProperty of this signature, or
        /// an empty string when there is none.
        /// </summary>
        private string getSignatureVersion(XmlNode sigNode)
        {
            XmlNode sigProps = sigNode.SelectSingleNode(
                ".//ds:Object/ds:SignatureProperties/ds:SignatureProperty/xzep:SignatureVersion",
                nsMgr
            );

            if (sigProps != null)
            {
                return sigProps.InnerText;
            }

            return "";
        }


        /// <summary>
        /// Each ProductInfo must have both ProductName and ProductVersion children; a missing one
        /// dereferences null, and that exception aborts the parse.
        /// </summary>
        private List<ProductInfo> getProductInfos(XmlNode sigNode)
        {
            List<ProductInfo> productInfos = new List<ProductInfo>();

            XmlNodeList sigProps = sigNode.SelectNodes(
                ".//ds:Object/ds:SignatureProperties/ds:SignatureProperty/xzep:ProductInfos/xzep:ProductInfo", nsMgr
            );

            if (sigProps != null)
            {
                foreach (XmlNode prodInfoNode in sigProps)
                {
                    ProductInfo prodinfo = new ProductInfo(
                        prodInfoNode.SelectSingleNode("xzep:ProductName", nsMgr).InnerText,
                        prodInfoNode.SelectSingleNode("xzep:ProductVersion", nsMgr).InnerText
                        );

                    productInfos.Add(prodinfo);
                }
            }

            return productInfos;
        }

        /// <summary>
        /// Returns the decoded bytes of the first KeyInfo certificate whose hash, under the
        /// CertDigest's own DigestMethod, equals its DigestValue; returns null when none matches.
        /// </summary>
        private byte[] testCertDigest(XmlNodeList x509datas, XmlNode certDigest)
        {
            byte[] result = null;

            XmlNode digestValue;

            string algorithm = getAttributeValue(certDigest.SelectSingleNode("./ds:DigestMethod", nsMgr), "Algorithm");

            IDigest hashAlgo = getHashAlgorithm(algorithm);
            // An unsupported algorithm is an error rather than a non-match, so it also aborts the
            // parse.
            if (hashAlgo == null)
            {
                throw new Exception("testCertDigest: Unknown hash algorithm:'" + algorithm + "'.");
            }

            digestValue = certDigest.SelectSingleNode("./ds:DigestValue", nsMgr);
            // Both sides are compared as re-encoded base64 strings, so whitespace or line breaks
            // in the XML text do not affect equality.
            string digestValueOfSigningCertificate = this.normalizeB64(digestValue.InnerText.Trim());

            foreach (XmlNode x509data in x509datas)
            {
                // Each certificate is hashed on its own: BlockUpdate feeds the whole DER encoding,
                // and DoFinal writes the digest into a buffer sized by GetDigestSize, which is 32
                // bytes for SHA-256.
                byte[] x509dataBytes = Convert.FromBase64String(this.normalizeB64(x509data.InnerText.Trim()));
                hashAlgo.BlockUpdate(x509dataBytes, 0, x509dataBytes.Length);
                byte[] hashedBytes = new byte[hashAlgo.GetDigestSize()];
                int offset = 0;
                hashAlgo.DoFinal(hashedBytes, offset);

                // The first match wins; later certificates with the same hash are not examined.
                if (Convert.ToBase64String(hashedBytes) == digestValueOfSigningCertificate)
                {
                    result = x509dataBytes;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Accepts both XML signature algorithm URIs and dotted OID strings, and maps signature
        /// method URIs such as rsa-sha256 to their digest too. Each call returns a new digest
        /// object, so separate CertDigest checks share no digest state.
        /// </summary>
        private IDigest getHashAlgorithm(string algorithm)
        {
            if (algorithm == "http://www.w3.org/2000/09/xmldsig#sha1"
                            || algorithm == "http://www.w3.org/2000/09/xmldsig#dsa-sha1"
                            || algorithm == "http://www.w3.org/2000/09/xmldsig#rsa-sha1"
                            || algorithm == Lorbenia.Beldebex.BCCrypto.Asn1.Oiw.OiwObjectIdentifiers.IdSha1.Id)
            {
                return new Sha1Digest();
            }
            else if (algorithm == "http://www.w3.org/2001/04/xmldsig-more#sha224"
                || algorithm == Lorbenia.Beldebex.BCCrypto.Asn1.Nist.NistObjectIdentifiers.IdSha224.Id )
            {
                return new Sha224Digest();
            }
            else if (algorithm == "http://www.w3.org/2001/04/xmlenc#sha256"
                || algorithm == "http://www.w3.org/2001/04/xmldsig-more#rsa-sha256"
                || algorithm == Lorbenia.Beldebex.BCCrypto.Asn1.Nist.NistObjectIdentifiers.IdSha256.Id)
            {
                return new Sha256Digest();
            }
            else if (algorithm == "http://www.w3.org/2001/04/xmldsig-more#sha384"
                || algorithm == "http://www.w3.org/2001/04/xmldsig-more#rsa-sha384"
                || algorithm == Lorbenia.Beldebex.BCCrypto.Asn1.Nist.NistObjectIdentifiers.IdSha384.Id)
            {
                return new Sha384Digest();
            }
            else if (algorithm == "http://www.w3.org/2001/04/xmlenc#sha512"
                || algorithm == "http://www.w3.org/2001/04/xmldsig-more#rsa-sha512"
                || algorithm == Lorbenia.Beldebex.BCCrypto.Asn1.Nist.NistObjectIdentifiers.IdSha512.Id)
            {
                return new Sha512Digest();
            }
                        
            // Null tells testCertDigest that the algorithm is unknown.
            return null;
        }

        /// <summary>
        /// Builds one DataObjectReference for each ds:Reference in SignedInfo that points at signed
        /// content, in reference order.
        /// </summary>
        private List<DataObjectReference> getDataObjectList(XmlNode sigNode)
        {
            // When KeyInfo or SignatureProperties has no Id, these are empty strings, and the skip
            // test below compares against a bare "#".
            string keyInfoId = getAttributeValue(sigNode.SelectSingleNode(".//ds:KeyInfo", nsMgr), "Id");
            string signaturePropertiesId = getAttributeValue(sigNode.SelectSingleNode(".//ds:SignatureProperties", nsMgr), "Id");

            List<DataObjectReference> dataObjects = new List<DataObjectReference>();

            foreach (XmlNode reference in sigNode.SelectNodes("ds:SignedInfo/ds:Reference", nsMgr))
            {
                // The reference to the XAdES SignedProperties is recognised by its Type attribute
                // and never listed.
                if (getAttributeValue(reference, "Type") == "http://uri.etsi.org/01903#SignedProperties") { continue; }

                string referenceId = getAttributeValue(reference, "Id");

                string referenceUri = Tools.NormalizeUri(getAttributeValue(reference, "URI"), false);
                List<string> referenceTransformAlgs = getReferenceTransformAlgs(reference);

                string digestMethodAlg = getAttributeValue(reference.SelectSingleNode("ds:DigestMethod", nsMgr), "Algorithm");
                string digestValue = this.normalizeB64(getInnerText(reference.SelectSingleNode("ds:DigestValue", nsMgr)));

                // ! az aláírás tanusítvány és az aláírás tulajdonságok hivatkozását kihagyjuk
                if (referenceUri == "#" + keyInfoId || referenceUri == "#" + signaturePropertiesId)
                {
                    continue;
                }

                List<XmlNode> dofNodes = new List<XmlNode>();
                // DataObjectFormat elements are linked through ObjectReference, which must equal
                // "#" followed by this reference's Id; a reference without an Id is matched
                // against "#".
                foreach (XmlNode dofNode in sigNode.SelectNodes(
                    ".//ds:Object/xades:QualifyingProperties/xades:SignedProperties/" +
                        "xades:SignedDataObjectProperties/xades:DataObjectFormat[@ObjectReference]",
                    nsMgr))
                {
                    if (getAttributeValue(dofNode, "ObjectReference") == "#" + referenceId)
                    {
                        dofNodes.Add(dofNode);
                    }
                }

                // ! ha nincs pontosan egy DataObjectFormat, akkor csak uri, transform és digest lesz kitöltve
                if (dofNodes.Count != 1)
                {
                    dataObjects.Add(new DataObjectReference(
                        referenceUri,
                        referenceTransformAlgs,
                        digestMethodAlg, digestValue, "", "", "", "")
                    );

                    continue;
                }

                // Missing child elements become empty strings through getInnerText.
                string objectIdentifier = getInnerText(dofNodes[0].SelectSingleNode("./xades:ObjectIdentifier/xades:Identifier", nsMgr));
                string description = getInnerText(dofNodes[0].SelectSingleNode("./xades:Description", nsMgr));
                string mimeType = getInnerText(dofNodes[0].SelectSingleNode("./xades:MimeType", nsMgr));
                string encoding = getInnerText(dofNodes[0].SelectSingleNode("./xades:Encoding", nsMgr));

                // Arguments follow the constructor order, with mimeType before description.
                dataObjects.Add(new DataObjectReference(
                    referenceUri,
                    referenceTransformAlgs,
                    digestMethodAlg, digestValue, objectIdentifier, mimeType, description, encoding)
                );
            }

            return dataObjects;
        }

        /// <summary>
        /// Null-tolerant InnerText, used for optional elements.
        /// </summary>
        private string getInnerText(XmlNode node)
        {
            if (node != null)
            {
                return node.InnerText;
            }
            else
            {
                return "";
            }

        }


        /// <summary>
        /// Keeps Transform elements in document order; a Transform without an Algorithm attribute
        /// contributes an empty string.
        /// </summary>
        private List<string> getReferenceTransformAlgs(XmlNode reference)
        {
            List<string> transformAlgs = new List<string>();

            foreach (XmlNode transform in reference.SelectNodes("ds:Transforms/ds:Transform", nsMgr))
            {
                transformAlgs.Add(getAttributeValue(transform, "Algorithm"));
            }

            return transformAlgs;
        }


        /// <summary>
        /// Decoding and re-encoding gives one canonical base64 spelling. Convert.FromBase64String
        /// skips whitespace, so "QUJD\r\nREVG" and "QUJDREVG" both come back as "QUJDREVG".
        /// </summary>
        private string normalizeB64(string inputB64)
        {
            try
            {
                byte[] data = Convert.FromBase64String(inputB64);
                return Convert.ToBase64String(data);
            }
            catch (Exception exc)
            {
                // Wraps the format error with the offending text, so ErrorMessage shows which
                // value failed.
                throw new Exception(string.Format("normalizeB64: element doesn't contain base64 data '{0}', exception='{1}'.", inputB64, exc.Message));
            }
        }

        /// <summary>
        /// Read-only result for one top-level signature; the constructor stores the given list
        /// references as they are.
        /// </summary>
        internal class Signature
        {
            private string signatureId;
            /// <summary>
            /// Base64 of the certificate's DER bytes as taken from KeyInfo.
            /// </summary>
            private string signingCertificate;
            private List<DataObjectReference> dataObjectRefs;
            /// <summary>
            /// Empty when the signature has no xzep:SignatureVersion.
            /// </summary>
            private string signatureVersion;
            private List<ProductInfo> productInfos;

            public Signature(string signatureId, string signingCertificate,
                List<DataObjectReference> dataObjectRefs,
                string signatureVersion,
                List<ProductInfo> productInfos)
            {
                this.signatureId = signatureId;
                this.signingCertificate = signingCertificate;
                this.dataObjectRefs = dataObjectRefs;
                this.signatureVersion = signatureVersion;
                this.productInfos = productInfos;
            }

            public string SignatureId
            {
                get { return signatureId; }
            }

            public string SigningCertificate
            {
                get { return signingCertificate; }
            }

            public List<DataObjectReference> DataObjectRefs
            {
                get { return dataObjectRefs; }              
            }

            public string SignatureVersion
            {
                get { return signatureVersion; }
            }

            public List<ProductInfo> ProductInfos
            {
                get { return productInfos; }
            }
        }

        /// <summary>
        /// One signed data object. The URI, transforms and digest come from ds:Reference; the
        /// DataObjectFormat fields are empty strings unless exactly one DataObjectFormat matched.
        /// </summary>
        internal class DataObjectReference
        {
            private string uri;
            private List<string> transformAlgs;
            private string digestMethod;
            /// <summary>
            /// Canonical base64 as produced by normalizeB64.
            /// </summary>
            private string digestValue;
            private string objectIdentifier;
            private string mimeType;
            private string description;
            private string encoding;

            public string Uri
            {
                get { return uri; }
            }

            public List<string> TransformAlgs
            {
                get { return transformAlgs; }
            }

            public string DigestMethod
            {
                get { return digestMethod; }
            }

            public string DigestValue
            {
                get { return digestValue; }
            }

            public string ObjectIdentifier
            {
                get { return objectIdentifier; }
            }

            public string MimeType
            {
                get { return mimeType; }
            }

            public string Description
            {
                get { return description; }
            }

            public string Encoding
            {
                get { return encoding; }
            }

            public DataObjectReference(string uri, List<string> transformAlgs,
                string digestMethod, string digestValue,
                string objectIdentifier, string mimeType,
                string description, string encoding)
            {
                this.uri = uri;
                this.transformAlgs = transformAlgs;

                this.digestMethod = digestMethod;
                this.digestValue = digestValue;

                this.objectIdentifier = objectIdentifier;
                this.mimeType = mimeType;
                this.description = description;
                this.encoding = encoding;
            }
        }

    }
}
