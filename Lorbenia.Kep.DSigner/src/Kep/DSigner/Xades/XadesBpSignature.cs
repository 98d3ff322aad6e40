/*
 * Builds a XAdES signature over caller-supplied data objects and packs the signature together with
 * those objects into an ASiC-E zip. A caller sets an ISigner, adds objects through the Add…Object
 * methods, and then calls Sign. Each Add method builds an object through a format plugin, and
 * addObject stores it after a duplicate-id check. Sign validates the inputs and lets each plugin
 * supply its bytes, references and data object formats. It then builds KeyInfo, SignedProperties
 * and SignatureProperties, has the signer sign the canonical SignedInfo, and zips the result. A
 * second, optional step hashes the canonical SignatureValue into a timestamp request, checks the
 * response against that hash and appends UnsignedProperties. The instance fields carry the state
 * between these calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

using Lorbenia.Kep.DSigner.Asic;
using Lorbenia.Kep.DSigner.Digest;
using Lorbenia.Kep.DSigner.Error;
using Lorbenia.Kep.DSigner.Pdf;
using Lorbenia.Kep.DSigner.Signers;
using Lorbenia.Kep.DSigner.Tsp;
using Lorbenia.Kep.DSigner.Utils;
using Lorbenia.Kep.DSigner.Xades.Utils;
using Lorbenia.Kep.DSigner.Xades.Plugins;
using Lorbenia.Kep.DSigner.Xades.Plugins.Pdf;
using Lorbenia.Kep.DSigner.Xades.Plugins.Png;
using Lorbenia.Kep.DSigner.Xades.Plugins.Txt;
using Lorbenia.Kep.DSigner.Xades.Plugins.Xml;

namespace Lorbenia.Kep.DSigner.Xades
{
    /// <summary>
    /// Holds the state of one signature at a time. Call order is SetSigner, then any Add…Object
    /// calls, then Sign, then optionally GetSignatureTimeStampRequest followed by
    /// CreateXAdESBeldebexBpT. Initialize empties the objects and results so the instance can be
    /// reused.
    /// </summary>
    public class XadesBpSignature
    {
        /// <summary>
        /// Becomes the Id of ds:Signature and the prefix of every derived element Id in idsHT, for
        /// example "Sig1KeyInfo".
        /// </summary>
        private string signatureId = "";
        /// <summary>
        /// A new GUID is assigned on each Sign call, and only logSign reads it.
        /// </summary>
        private string requestId = "";
        /// <summary>
        /// Parsed in testInputParamaters. From then on it drives every digest, the signature method
        /// URI and the plugins' SetData.
        /// </summary>
        private DigestAlgs digestAlg;
        private string digestAlgUri = "";
        private string signatureAlgUri = "";
        /// <summary>
        /// Zip bytes from the last successful Sign. While it is null, no timestamp request or
        /// extension is allowed.
        /// </summary>
        private byte[] signatureWithASiCEnvelope = null;
        private X509Certificate certificate = null;
        /// <summary>
        /// Assigned DateTime.Now (local kind) in testInputParamaters. createSignedProperties writes
        /// it with its UTC offset, and GetSigningTimeUtc converts it.
        /// </summary>
        private DateTime signingTimeUtc = DateTime.MinValue;
        /// <summary>
        /// objects and objectIds are parallel lists kept in add order. processData walks objects in
        /// that order, so it also fixes the order of references and zip entries.
        /// </summary>
        private ArrayList objects = new ArrayList();
        private ArrayList objectIds = new ArrayList();
        /// <summary>
        /// Maps each object id to the bytes its plugin returns. createASiC writes each entry under
        /// that id as its file name.
        /// </summary>
        private List<KeyValuePair<string, byte[]>> signedFiles = new List<KeyValuePair<string, byte[]>>();
        /// <summary>
        /// One manifest entry per signed object; createASiC turns these into META-INF/manifest.xml.
        /// </summary>
        private List<OdfManifest.FileEntry> odfFileEntries = new List<OdfManifest.FileEntry>();
        /// <summary>
        /// DataObjectFormat fragments placed in SignedDataObjectProperties. processData puts the
        /// KeyInfo and SignatureProperties formats first and the plugin formats after them.
        /// </summary>
        private StringCollection xadesDof = new StringCollection();
        /// <summary>
        /// ds:Reference fragments from the plugins. createSignedInfo inserts them between the
        /// SignedProperties reference and the SignatureProperties reference.
        /// </summary>
        private StringCollection dsReferences = new StringCollection();
        /// <summary>
        /// Maps logical names to element Ids. It is built at the end of testInputParamaters, and
        /// every create… method reads it, so they only work after that step.
        /// </summary>
        private Hashtable idsHT = null;
        private ISigner signer = null;
        /// <summary>
        /// UTF-8 text of the asic:XAdESSignatures document last produced by createASiC. The
        /// timestamp hash is computed from the SignatureValue inside it.
        /// </summary>
        private string xadesSignatures = "";
        /// <summary>
        /// checkIds and the XPath lookups compare element namespaces against these four strings, so
        /// the emitted XML must use exactly these values.
        /// </summary>
        private string dsNS = "http://www.w3.org/2000/09/xmldsig#";
        private string xadesNS = "http://uri.etsi.org/01903/v1.3.2#";
        private string asicNS = "http://uri.etsi.org/02918/v1.2.1#";
        private string xzepNS = "http://www.lorbenia.sk/ep/signature_formats/xades_zepbp/v1.0";
        /// <summary>
        /// Zip holding the signature extended with a SignatureTimeStamp. It is set only by
        /// addSignatureTimestamp and cleared again on a nonce mismatch.
        /// </summary>
        private byte[] signatureAndTimeStampWithASiCEnvelope;
        private TimeStampTokenInfo tokenInfo;
        /// <summary>
        /// Nonce of the last timestamp request. A value of zero or less turns off the comparison
        /// with the response nonce.
        /// </summary>
        private long nonce;
        /// <summary>
        /// Only logSign reads this. When it is non-empty, the log message gains the device and
        /// plugin lines.
        /// </summary>
        private string hsmDeviceName = "";
        /// <summary>
        /// signatureCreatedAt and signatureValue are reset at the start of Sign and filled once the
        /// signer returns. logSign prints them only when they are set.
        /// </summary>
        private DateTime signatureCreatedAt = DateTime.MinValue;
        private string signatureValue = "";
        /// <summary>
        /// Built once per instance. Its order sets the plugin lookup order and the ProductInfo
        /// order inside the signed SignatureProperties.
        /// </summary>
        private ArrayList plugins;

        public XadesBpSignature()
        {
            // Loads the configuration first, because policy checks, default digests and the policy
            // hash all come from ConfigReader.
            ConfigReader.Initialize();
            plugins = loadBpPlugins();
        }
        
        ~XadesBpSignature()
        {
        }

        /// <summary>
        /// Method sets signer.
        /// </summary>
        /// <param name="signer">ISigner</param>
        public void SetSigner(ISigner signer)
        {
            // buildXades is the only place that uses the signer, through SignHash. Sign refuses to
            // start while it is null.
            this.signer = signer;
        }
        
        /// <summary>
        /// Method procedure with signing process.
        /// </summary>
        /// <param name="signatureId">Identifier of signature</param>
        /// <param name="digestAlgUri">Uri of digest algorithm (can be empty, then the default digest algorithm is used),
        /// for SHA-256 use https://www.w3.org/2001/04/xmlenc#sha256,
        /// for SHA-384 use https://www.w3.org/2001/04/xmldsig-more#sha384,
        /// for SHA-512 use https://www.w3.org/2001/04/xmlenc#sha512</param>
        /// <param name="signaturePolicyIdentifier">Identifier of signature policy (can be empty) like as https://www.sk.eu/signaturepolicy/v1.0</param>
        /// <param name="certificate">Raw byte array of certificate used for signing (mandatory).</param>
        public void Sign(string signatureId, string digestAlgUri, string signaturePolicyIdentifier, byte[] certificate)
        {
            // The order of steps matters. testInputParamaters sets digestAlg, certificate and
            // idsHT, which processData and buildXades both read. Any exception that is not a
            // DSignerException comes out as UNKNOWN_ERROR.
            try
            {
                // Checked before any field changes, so a missing signer leaves the previous result
                // untouched.
                if (signer == null) { throw new SignatureException(ErrorCode.SIGNER_NOT_SET, ErrorMessagesReader.GetErrorMessage(ErrorCode.SIGNER_NOT_SET), "XadesBpSignature.Sign 1: Signer is not configured."); }
                this.signatureId = signatureId;
                // Both are cleared so that a failed run does not report the value or time of an
                // earlier signature in logSign.
                signatureValue = "";
                signatureCreatedAt = DateTime.MinValue;
                requestId = System.Guid.NewGuid().ToString();

                /* Test vstupnych parametrov */
                testInputParamaters(certificate, signaturePolicyIdentifier, ref digestAlgUri);

                // The parameter shadows the field, so the field is filled here from the parsed
                // algorithm. This URI, the one DigestHelper maps digestAlg back to, is what
                // CertDigest declares.
                this.digestAlgUri = DigestHelper.GetDigestAlgUri(digestAlg);

                /* Spracuj objekty */
                processData();
                
                /* Vytvor XAdES element */
                buildXades();
            }
            catch (DSignerException) { throw; }
            catch (Exception e) { throw new SignatureException(ErrorCode.UNKNOWN_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.UNKNOWN_ERROR), "XadesBpSignature.Sign 10: " + e.ToString()); }            
        }

        /// <summary>
        /// Clears the added objects and the previous result so the next signature starts empty.
        /// odfFileEntries is reset here and at the start of processData. The signer set
        /// through SetSigner is kept.
        /// </summary>
        public void Initialize()
        {
            objectIds.Clear();
            objects.Clear();
            signatureId = "";
            requestId = "";
            digestAlgUri = "";
            signatureAlgUri = "";
            signatureWithASiCEnvelope = null;
            certificate = null;
            signingTimeUtc = DateTime.MinValue;
            odfFileEntries = new List<OdfManifest.FileEntry>();
            xadesSignatures = "";
            signatureAndTimeStampWithASiCEnvelope = null;
            tokenInfo = null;
        }

        /// <summary>
        /// Method procedure adds XmlBpObject object.
        /// </summary>
        /// <param name="objectId">Identifier of object</param>
        /// <param name="objectDescription">Description of object (can be empty)</param>
        /// <param name="objectFormatIdentifier">ObjectIdentifier (can be empty) like https://www.sk.eu/objectid/v1.0</param>
        /// <param name="xdcXMLData">Byte array of unsigned XML data (mandatory).</param>
        /// <param name="xdcIdentifier">Formal identification of the XML data (mandatory) eg. https://www.sk.eu/permision/v1.0</param>
        /// <param name="xdcVersion">Version identification of the XML data (mandatory) eg. 1</param>
        /// <param name="xdcUsedXSD">Byte array of XSD schema (for XMLDSigBP XAdES binding is mandatory).</param>
        /// <param name="xsdReferenceURI">Reference URL of the XSD schema (for XMLDSigBP XAdES binding is mandatory).</param>
        /// <param name="xdcUsedXSLT">Byte array of XSLT for presentation of unsigned XML data to the user (can be empty).</param>
        /// <param name="xslReferenceURI">Reference URL of the XSLT (mandatory, if xdcUsedXSLT is present)</param>
        /// <param name="xslMediaDestinationDescription">Media destination (mandatory, if xdcUsedXSLT is present) eg. <MediaDestinationDescription xsi:type="ComputerScreen"><Height>700</Height><Width>800</Width></MediaDestinationDescription></param>
        /// <param name="xslXSLTLanguage">XSLT language (mandatory, if xdcUsedXSLT is present)</param>
        /// <param name="xslTargetEnvironment">Target environment (mandatory, if xdcUsedXSLT is present) eg. https://www.sk.eu/XSLTEngine</param>
        /// <param name="xdcIncludeRefs">If XML document contains references to other documents which are needed eg. for automatic signature verification. (mandatory) eg. false/true</param>
        /// <param name="xdcNamespaceURI">XML data namespace (mandatory) eg. http://lorbenia.sk/ep/signature_formats/xades_zepbp/example</param>
        public void AddXmlBpObject(string objectId, string objectDescription, string objectFormatIdentifier, string xdcXMLData, string xdcIdentifier, string xdcVersion, string xdcUsedXSD, string xsdReferenceURI, string xdcUsedXSLT, string xslReferenceURI, string xslMediaDestinationDescription, string xslXSLTLanguage, string xslTargetEnvironment, bool xdcIncludeRefs, string xdcNamespaceURI)
        {
            // The plugin validates the arguments and builds the object. addObject then rejects a
            // repeated id, case-insensitively, before the object is stored. The same pattern
            // repeats in the other Add methods.
            try
            {
                XmlBpPlugin plugin = new XmlBpPlugin();
                object obj = plugin.CreateObject(objectId, objectDescription, objectFormatIdentifier, xdcXMLData, xdcIdentifier, xdcVersion, xdcUsedXSD, xsdReferenceURI, xdcUsedXSLT, xslReferenceURI, xslMediaDestinationDescription, xslXSLTLanguage, xslTargetEnvironment, xdcIncludeRefs, xdcNamespaceURI);
                addObject(obj);
            }
            catch (DSignerException) { throw; }
            catch (Exception e) { throw new SignatureException(ErrorCode.UNKNOWN_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.UNKNOWN_ERROR), "XadesBpSignature.AddXmlBpObject 10: " + e.ToString()); }
        }

        /// <summary>
        /// Method procedure adds XmlBpObject2 object.
        /// </summary>
        /// <param name="objectId">Identifier of object</param>
        /// <param name="objectDescription">Description of object (can be empty)</param>
        /// <param name="objectFormatIdentifier">ObjectIdentifier (can be empty) like https://www.sk.eu/objectid/v1.0</param>
        /// <param name="xdcXDCB64">Base64 encoded byte array of whole XDC element (mandatory - see https://www.sk.eu/signaturepolicy/v1.0/files/UTF-8/signaturepolicy.html#xdc for details).</param>
        /// <param name="xdcUsedXSD">Byte array of XSD schema (for XMLDSigBP XAdES binding is mandatory).</param>
        /// <param name="xdcUsedXSLT">Byte array of XSLT for presentation of unsigned XML data to the user (can be empty).</param>
        public void AddXmlBpObject2(string objectId, string objectDescription, string objectFormatIdentifier, string xdcXDCB64, string xdcUsedXSD, string xdcUsedXSLT)
        {
            try
            {
                XmlBpPlugin plugin = new XmlBpPlugin();
                // CreateObject2 takes the whole XDC element as Base64 instead of its separate
                // parts. The object still goes through the same duplicate-id check.
                object obj = plugin.CreateObject2(objectId, objectDescription, objectFormatIdentifier, xdcXDCB64, xdcUsedXSD, xdcUsedXSLT);
                addObject(obj);
            }
            catch (DSignerException) { throw; }
            catch (Exception e) { throw new SignatureException(ErrorCode.UNKNOWN_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.UNKNOWN_ERROR), "XadesBpSignature.AddXmlBpObject2 10: " + e.ToString()); }
        }

        /// <summary>
        /// Method procedure adds PdfBpObject object.
        /// </summary>
        /// <param name="objectId">Identifier of object</param>
        /// <param name="objectDescription">Description of object (can be empty)</param>
        /// <param name="sourcePdfBase64">Base64 encoded byte array of PDF data.</param>
        /// <param name="password">Password for encrypted PDF document</param>
        /// <param name="objectFormatIdentifier">ObjectIdentifier (can be empty) like https://www.sk.eu/objectid/v1.0</param>
        /// <param name="reqLevel">Required PDF/A compliance (mandatory, if conversion is True)</param>
        /// <param name="convert">True: Convert if not compliant with PDF/A, False: DSigner returns error (if not compliant)</param>
        public void AddPdfBpObject(string objectId, string objectDescription, string sourcePdfBase64, string password, string objectFormatIdentifier, RequiredConformanceLevel reqLevel, bool convert)
        {
            try
            {
                PdfBpPlugin plugin = new PdfBpPlugin();
                // Conformance level and the convert flag go to the plugin. Whether a non-compliant
                // PDF is converted or rejected is decided there, not in this class.
                object obj = plugin.CreateObject(objectId, objectDescription, sourcePdfBase64, password, objectFormatIdentifier, reqLevel, convert);
                addObject(obj);
            }
            catch (DSignerException) { throw; }
            catch (Exception e) { throw new SignatureException(ErrorCode.UNKNOWN_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.UNKNOWN_ERROR), "XadesBpSignature.AddPdfBpObject 10: " + e.ToString()); }
        }

        /// <summary>
        /// Method procedure adds PngBpObject object.
        /// </summary>
        /// <param name="objectId">Identifier of object</param>
        /// <param name="objectDescription">Description of object (can be empty)</param>
        /// <param name="sourcePngBase64">Base64 encoded byte array of PNG data.</param>
        /// <param name="objectFormatIdentifier">ObjectIdentifier (can be empty) like https://www.sk.eu/objectid/v1.0</param>
        public void AddPngBpObject(string objectId, string objectDescription, string sourcePngBase64, string objectFormatIdentifier)
        {
            try
            {
                PngBpPlugin plugin = new PngBpPlugin();
                object obj = plugin.CreateObject(objectId, objectDescription, sourcePngBase64, objectFormatIdentifier);
                // The object's type name must match one of the hosts in plugins, or addObject
                // throws UNKNOWN_OBJECT_TYPE.
                addObject(obj);
            }
            catch (DSignerException) { throw; }
            catch (Exception e) { throw new SignatureException(ErrorCode.UNKNOWN_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.UNKNOWN_ERROR), "XadesBpSignature.AddPngBpObject 10: " + e.ToString()); }
        }

        /// <summary>
        /// Method procedure adds TxtBpObject object.
        /// </summary>
        /// <param name="objectId">Identifier of object</param>
        /// <param name="objectDescription">Description of object (can be empty)</param>
        /// <param name="sourceTxt">Byte array of plain text.</param>
        /// <param name="objectFormatIdentifier">ObjectIdentifier (can be empty) like https://www.sk.eu/objectid/v1.0</param>
        public void AddTxtBpObject(string objectId, string objectDescription, string sourceTxt, string objectFormatIdentifier)
        {
            try
            {
                TxtBpPlugin plugin = new TxtBpPlugin();
                object obj = plugin.CreateObject(objectId, objectDescription, sourceTxt, objectFormatIdentifier);
                // Wrapped like the other Add methods: DSignerException passes through, and
                // anything else becomes UNKNOWN_ERROR.
                addObject(obj);
            }
            catch (DSignerException) { throw; }
            catch (Exception e) { throw new SignatureException(ErrorCode.UNKNOWN_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.UNKNOWN_ERROR), "XadesBpSignature.AddTxtBpObject 10: " + e.ToString()); }
        }
        
        /// <summary>
        /// Method returns signature created with ASiC envelope.
        /// </summary>
        /// <returns>Returns byte array. If no signature was created, method returns null.</returns>
        public byte[] GetSignatureWithASiCEnvelope()
        {
            // A later timestamp step does not change this value. The timestamped zip is read
            // through GetSignatureAndTimeStampWithASiCEnvelope.
            return signatureWithASiCEnvelope;
        }

        /// <summary>
        /// Before any Sign call the field is DateTime.MinValue. Any exception during conversion
        /// also yields DateTime.MinValue.
        /// </summary>
        public DateTime GetSigningTimeUtc()
        {
            try
            {
                return signingTimeUtc.ToUniversalTime();
            }
            catch
            {
                return DateTime.MinValue;
            }
        }        

        /// <summary>
        /// Before a certificate is loaded, certificate is null. The resulting exception is caught
        /// and an empty string is returned.
        /// </summary>
        public string GetSignerIdentification()
        {
            try
            {
                return certificate.Subject;
            }
            catch
            {
                return "";
            }
        }        

        /// <summary>
        /// Uses nonce -1, which makes CreateXAdESBeldebexBpT skip the nonce comparison. It also
        /// asks for the TSA certificate and sends no extensions.
        /// </summary>
        public byte[] GetSignatureTimeStampRequest(string reqPolicy, string digestAlgUri)
        {
            return getSignatureTimeStampRequest(reqPolicy, digestAlgUri, -1, true, null);
        }

        /// <summary>
        /// Here extensions is an XML string that is passed on as given. Only a leading BOM is
        /// removed later.
        /// </summary>
        public byte[] GetSignatureTimeStampRequest(string reqPolicy, string digestAlgUri, long nonce, bool certReq, string extensions)
        {
            return getSignatureTimeStampRequest(reqPolicy, digestAlgUri, nonce, certReq, extensions);
        }

        /// <summary>
        /// Builds an Extensions element holding one Extension per array item. Critical is written
        /// through bool.ToString, so it appears as True or False. ExtnID and ExtnValue are
        /// concatenated as given, so they must already be valid XML text. A null array sends no
        /// extensions, and an empty array sends an empty Extensions element.
        /// </summary>
        public byte[] GetSignatureTimeStampRequest(string reqPolicy, string digestAlgUri, long nonce, bool certReq, Extension[] extensions)
        {
            try
            {                
                String encodedExtensions = null;
                if (extensions != null)
                {
                    encodedExtensions = "<Extensions xmlns=\"" + Extension.Ext10Ns + "\">";
                    foreach (Extension ext in extensions)
                    {
                        encodedExtensions += "<Extension>";                        
                        encodedExtensions += "<ExtnID>" + ext.ExtnID + "</ExtnID>";                    
                        encodedExtensions += "<Critical>" + ext.Critical.ToString() + "</Critical>";                                    
                        encodedExtensions += "<ExtnValue>" + ext.ExtnValue + "</ExtnValue>";                    
                        encodedExtensions += "</Extension>";
                    }
                    encodedExtensions += "</Extensions>";
                }

                return getSignatureTimeStampRequest(reqPolicy, digestAlgUri, nonce, certReq, encodedExtensions);
            }
            catch (DSignerException) { throw; }
            catch (Exception e) { throw new SignatureException(ErrorCode.UNKNOWN_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.UNKNOWN_ERROR), "XadesBpSignature.GetSignatureTimeStampRequest 2: " + e.ToString()); }
        }
        
        /// <summary>
        /// The message to timestamp is the canonical SignatureValue element of the stored
        /// signature, not the whole zip. addSignatureTimestamp later recomputes this same octet
        /// stream to check the response.
        /// </summary>
        private byte[] getSignatureTimeStampRequest(string reqPolicy, string digestAlgUri, long nonce, bool certReq, string extensions)
        {
            try
            {
                // Requires a completed Sign, because the octet stream is read from
                // xadesSignatures.
                if (signatureWithASiCEnvelope == null) { throw new SignatureException(ErrorCode.TS_PROCESSING_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.TS_PROCESSING_ERROR), "XadesBpSignature.getSignatureTimeStampRequest 1: Unable to create TS request before succesfully Sign operation."); }

                // An empty URI falls back to the no-policy default, even when Sign used a policy.
                if (string.IsNullOrWhiteSpace(digestAlgUri)) { digestAlgUri = ConfigReader.NoSigPolicy.SPDefaultDigestAlg; }
                // Kept so createXAdESBeldebexBpT can compare it with the nonce in the response.
                this.nonce = nonce;

                byte[] reqTs;
                string tspError;
                DigestAlgs tsDigestAlg = DigestHelper.ParseDigestAlgName(digestAlgUri);
                // BOM removal matters here because the extensions string may come from a
                // byte-oriented source that carries one.
                reqTs = TspHelper.CreateTimeStampRequest(getSignatureTimeStampOctetStream(), reqPolicy, tsDigestAlg, nonce, certReq, extensions != null ? XmlHelper.RemoveBOM(extensions) : null, out tspError);
                
                // A null request means TspHelper failed, and tspError carries its reason into the
                // exception text.
                if (reqTs == null) { throw new SignatureException(ErrorCode.TS_PROCESSING_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.TS_PROCESSING_ERROR), "XadesBpSignature.getSignatureTimeStampRequest 4: " + tspError); }

                return reqTs;
            }
            catch (DSignerException) { throw; }
            catch (Exception e) { throw new SignatureException(ErrorCode.UNKNOWN_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.UNKNOWN_ERROR), "XadesBpSignature.getSignatureTimeStampRequest 10: " + e.ToString()); }
        }
        
        public void CreateXAdESBeldebexBpT(byte[] tsResponse, byte[] tsCert)
        {
            createXAdESBeldebexBpT(tsResponse, tsCert);
        }
        
        /// <summary>
        /// Applies a timestamp response to the last signature. Results are cleared first, so a
        /// failure never leaves an older timestamp behind. plainSignatures keeps the untimestamped
        /// text because addSignatureTimestamp overwrites xadesSignatures through createASiC.
        /// </summary>
        private void createXAdESBeldebexBpT(byte[] tsResponse, byte[] tsCert)
        {
            try
            {
                signatureAndTimeStampWithASiCEnvelope = null;
                tokenInfo = null;
                
                if (tsResponse == null || tsResponse.Length == 0) { throw new SignatureException(ErrorCode.TS_PROCESSING_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.TS_PROCESSING_ERROR), "XadesBpSignature.createXAdESBeldebexT 1: tsResponse is null or empty"); }
                // Without a prior successful Sign there is no SignatureValue to compare the
                // response against.
                if (signatureWithASiCEnvelope == null) { throw new SignatureException(ErrorCode.TS_PROCESSING_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.TS_PROCESSING_ERROR), "XadesBpSignature.createXAdESBeldebexT 2: EPES signature was not sucessfully signed."); }

                string plainSignatures = xadesSignatures;
                addSignatureTimestamp(tsResponse, tsCert);
                // The nonce is compared only when the request used a positive one. For example,
                // request nonce 42 against token nonce 43 fails. The envelope has already been
                // built by then, so it is cleared, and xadesSignatures is restored so a retry
                // extends the original signature instead of one that already carries
                // UnsignedProperties.
                if ((nonce > 0) && (tokenInfo.Nonce != nonce)) { signatureAndTimeStampWithASiCEnvelope = null; tokenInfo = null; xadesSignatures = plainSignatures; throw new SignatureException(ErrorCode.TS_PROCESSING_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.TS_PROCESSING_ERROR), "XadesBpSignature.createXAdESBeldebexT 3: nonce from tsRequest is not match with nonce from tsResponse."); }
            }
            catch (DSignerException) { throw; }
            catch (Exception e) { throw new SignatureException(ErrorCode.UNKNOWN_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.UNKNOWN_ERROR), "XadesBpSignature.createXAdESBeldebexT 10: " + e.ToString()); }
        }

        public byte[] GetSignatureAndTimeStampWithASiCEnvelope()
        { 
            // Null until CreateXAdESBeldebexBpT succeeds, and null again after any failed attempt.
            return signatureAndTimeStampWithASiCEnvelope;
        }

        /// <summary>
        /// Method returns signatureTimeStampToken as result of TS CreateXAdESBeldebexBp/CreateXAdESBpT
        /// </summary>
        /// <returns>Byte array.</returns>
        public byte[] GetSignatureTimeStampToken()
        {
            // The tokenInfo getters return neutral defaults before any timestamp is applied and
            // after a failed one, because createXAdESBeldebexBpT clears tokenInfo.
            if (tokenInfo == null) { return null; }
            return tokenInfo.TsToken;
        }

        /// <summary>
        /// Method returns signatureTimeStampCert as result of TS CreateXAdESBeldebexBp/CreateXAdESBpT
        /// </summary>
        /// <returns>Base64 string.</returns>
        public string GetSignatureTimeStampCert()
        {
            // An empty string stands for a missing or zero-length certificate, so callers need not
            // handle null.
            if (tokenInfo == null || tokenInfo.TsCertificate == null || tokenInfo.TsCertificate.Length == 0) { return ""; }
            return Convert.ToBase64String(tokenInfo.TsCertificate);
        }

        /// <summary>
        /// Method returns signatureTimeStampTime as result of TS CreateXAdESBeldebexBp/CreateXAdESBpT.
        /// </summary>
        /// <returns>UTC DateTime.</returns>
        public DateTime GetSignatureTimeStampTimeUtc()
        {
            if (tokenInfo == null) { return DateTime.MinValue; }
            return tokenInfo.TsTime;
        }

        /// <summary>
        /// Method returns extracted tsaIdentification from timestamp token information as result of TS CreateXAdESBeldebexBp/CreateXAdESBpT.
        /// </summary>
        /// <returns>DN like string.</returns>
        public string GetTSAIdentification()
        {
            if (tokenInfo == null) { return ""; }
            // TsaIdentification comes from the parsed token information and is returned as is.
            return tokenInfo.TsaIdentification;
        }
        
        /// <summary>
        /// Creates one host per supported object type, four in all. Adding a format means adding a
        /// host here, or addObject rejects its objects as unknown.
        /// </summary>
        private static ArrayList loadBpPlugins()
        {
            ArrayList adOb = new ArrayList();
            adOb.Add(new PluginHostBp(new XmlBpMain()));
            adOb.Add(new PluginHostBp(new PdfBpMain()));
            adOb.Add(new PluginHostBp(new PngBpMain()));
            adOb.Add(new PluginHostBp(new TxtBpMain()));
            return adOb;
        }
        
        /// <summary>
        /// Looks up the host whose TypeName equals the object's runtime type name, as given by
        /// GetType().ToString(). It compares the plugin-reported id with every stored id after
        /// ToLower, so "Doc1" is rejected after "doc1". A null object or an unmatched type throws.
        /// </summary>
        private void addObject(object obj)
        {
            bool objTypeFound = false;
            String bpObjectId = "";
            if (obj == null) { throw new SignatureException(ErrorCode.OBJECT_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.OBJECT_ERROR), "XadesBpSignature.addObject 10: Null object."); }

            foreach (PluginHostBp plugin in plugins)
            {
                if (plugin.TypeName == obj.GetType().ToString())
                {
                    objTypeFound = true;
                    bpObjectId = plugin.GetObjectId(obj);
                    foreach(string objectId in objectIds)
                    {
                        if(objectId.ToLower() == bpObjectId.ToLower())
                        {
                            throw new SignatureException(ErrorCode.OBJECT_ID_DUPLICITY, ErrorMessagesReader.GetErrorMessage(ErrorCode.OBJECT_ID_DUPLICITY), "XadesBpSignature.AddObject 1: Duplicated objectId: " + plugin.GetObjectId(obj));
                        }
                    }
                }
            }

            // The lists change only after the full scan, so a rejected object leaves objects and
            // objectIds as they were.
            if (objTypeFound)
            {
                objectIds.Add(bpObjectId);
                objects.Add(obj);
            }
            else { throw new SignatureException(ErrorCode.UNKNOWN_OBJECT_TYPE, ErrorMessagesReader.GetErrorMessage(ErrorCode.UNKNOWN_OBJECT_TYPE), "XadesBpSignature.AddObject 10: Unknown object type: " + obj.GetType().ToString()); }
        }
        
        /// <summary>
        /// Composes a log text from the current state. The device and plugin block appears only
        /// when hsmDeviceName is set. The result line depends on whether errorCode is zero, and
        /// signature value, creation time and certificate details are added only once they exist.
        /// </summary>
        private void logSign(int errorCode)
        {
            string message = Environment.NewLine;
            if (!string.IsNullOrWhiteSpace(hsmDeviceName))
            {
                message += "Device initializated" + Environment.NewLine;
                message += "Signature creation application: DSignerSvrXadesBp" + Environment.NewLine;
                message += "Signature creation device: " + hsmDeviceName + Environment.NewLine;
                if (plugins.Count > 0)
                {
                    message += "Loaded plugins:" + Environment.NewLine;
                    foreach (PluginHostBp ph in plugins)
                    {
                        message += "\ttype: " + ph.TypeName + " version: " + ph.PluginVersion + Environment.NewLine;
                    }
                }
                log(message);
            }
            // Starts a new message, so the device block has already been passed to log separately.
            if (errorCode == 0) message = "Result: sign document OK" + Environment.NewLine;
            else message = "Result: sign document ERROR" + Environment.NewLine;
            message += "RequestId: " + requestId + Environment.NewLine;
            if (signatureValue.CompareTo("") != 0) message += "Signature value: " + signatureValue + Environment.NewLine;
            if (signatureCreatedAt != DateTime.MinValue) message += "Signature created at: " + signatureCreatedAt.ToString() + Environment.NewLine;
            message += "Signature policy: " + ConfigReader.SPIdentifier + Environment.NewLine;
            if(certificate != null) { 
                // The serial number is written in decimal, the same form KeyInfo and
                // SignedProperties use.
                message += "Certificate issuer: " + certificate.Issuer + Environment.NewLine 
                    + "Certificate serial number: " + CertHelper.GetSerialNumberDec(certificate.GetRawCertData()) + Environment.NewLine 
                    + "Certificate subject: " + certificate.Subject;
            }                        
            log(message);
        }
        
        private void log(string message)
        {
        }
        
        /// <summary>
        /// This method tests all input parameters application in one method
        /// </summary>
        /// <param name="cert"></param>
        /// <param name="signaturePolicyIdentifier"></param>
        /// <param name="digestAlgUri"></param>
        private void testInputParamaters(byte[] cert, string signaturePolicyIdentifier, ref string digestAlgUri)
        {
            #region Test signature policy
            // A policy is optional. When one is given, ConfigReader switches to it, and its
            // validity window is checked against local DateTime.Now. An unknown identifier fails
            // with SIGPOLICY_ERROR.
            if (!string.IsNullOrWhiteSpace(signaturePolicyIdentifier))
            {
                if (!ConfigReader.SetSignaturePolicy(signaturePolicyIdentifier)) { throw new SignatureException(ErrorCode.SIGPOLICY_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.SIGPOLICY_ERROR), "XadesBpSignature.testInputParameters 9.6: - ConfigReader.SetSignaturePolicy()=false, signaturePolicyIdentifier: " + signaturePolicyIdentifier); }
                var signingDateTime = DateTime.Now;
                //check if selected policy is valid now
                if (signingDateTime > ConfigReader.SPNotAfter || signingDateTime < ConfigReader.SPNotBefore) { throw new SignatureException(ErrorCode.SIGPOLICY_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.SIGPOLICY_ERROR), "XadesBpSignature.testInputParameters 9.7: - policy is not valid for current DateTime: " + signingDateTime.ToString() + "\nConfigReader.SPNotAfter: " + ConfigReader.SPNotAfter.ToString() + "\nConfigReader.SPNotBefore: " + ConfigReader.SPNotBefore.ToString()); }
            }
            // This value becomes the signed SigningTime. It is taken after the policy check and
            // before the certificate checks.
            signingTimeUtc = DateTime.Now;
            #endregion

            #region Test digestAlgUri and certificate
            // An empty URI falls back to the policy's default digest when a policy was given, and
            // otherwise to the no-policy default. If that default is also empty,
            // DEFDIGESTALG_EMPTY is raised.
            if (string.IsNullOrWhiteSpace(digestAlgUri))
            {                
                if (!string.IsNullOrWhiteSpace(signaturePolicyIdentifier)) digestAlgUri = ConfigReader.SPDefaultDigestAlg;
                else digestAlgUri = ConfigReader.NoSigPolicy.SPDefaultDigestAlg;

                if (string.IsNullOrWhiteSpace(digestAlgUri)) { throw new SignatureException(ErrorCode.DEFDIGESTALG_EMPTY, ErrorMessagesReader.GetErrorMessage(ErrorCode.DEFDIGESTALG_EMPTY), "DSignerSvrCades.testInputParameters 9.8: - DefaultDigestAlg is not defined"); }
            }
            //test certificate
            if (cert == null) { throw new SignatureException(ErrorCode.PARAM_CERT_EMPTY, ErrorMessagesReader.GetErrorMessage(ErrorCode.PARAM_CERT_EMPTY), "XadesBpSignature.testInputParameters 9: - incorrect input parameter: Certificate"); }
            // The certificate is parsed before its validity is tested, because testCertificate
            // reads the loaded field, not the raw bytes.
            loadCertificate(cert);
            testCertificate();
            #endregion

            #region Test objects
            //test objects
            if (objects == null) { throw new SignatureException(ErrorCode.NOTHING_TO_SIGN, ErrorMessagesReader.GetErrorMessage(ErrorCode.NOTHING_TO_SIGN), "XadesBpSignature.testInputParameters 110: nothing to sign."); }
            // At least one object must have been added, or NOTHING_TO_SIGN is raised.
            if (objects.Count == 0) { throw new SignatureException(ErrorCode.NOTHING_TO_SIGN, ErrorMessagesReader.GetErrorMessage(ErrorCode.NOTHING_TO_SIGN), "XadesBpSignature.testInputParameters 10: nothing to sign."); }
            #endregion

            #region Test IDs
            //test signatureId
            if (string.IsNullOrWhiteSpace(signatureId)) { throw new SignatureException(ErrorCode.SIGNATURE_ID_EMPTY, ErrorMessagesReader.GetErrorMessage(ErrorCode.SIGNATURE_ID_EMPTY), "XadesBpSignature.testInputParameters 11: signatureId cannot be empty."); }
            // The first character must be a letter or underscore, followed by letters, digits,
            // dots, hyphens or underscores. "Sig_1" passes, while "1Sig" and "Sig 1" fail. The id
            // is used directly as an XML Id and as the stem of derived Ids.
            Regex regex = new Regex(@"^([a-zA-Z_][a-zA-Z0-9.\-_]*)$");
            if (!regex.IsMatch(signatureId)) { throw new SignatureException(ErrorCode.SIGNATURE_ID_INCORRECT, ErrorMessagesReader.GetErrorMessage(ErrorCode.SIGNATURE_ID_INCORRECT), "XadesBpSignature.testInputParameters 12: signatureId=" + signatureId + " has some invalid characters. Allowed regex characters are ^([a-zA-Z_][a-zA-Z0-9.\\-_]*)$"); }
            // signatureId must differ from every object id, ignoring case, because all of them end
            // up as Ids in the same document.
            foreach (string objId in objectIds)
            {
                if (objId.ToLower() == signatureId.ToLower()) { throw new SignatureException(ErrorCode.SIGNATURE_ID_DUPLICITY, ErrorMessagesReader.GetErrorMessage(ErrorCode.SIGNATURE_ID_DUPLICITY), "XadesBpSignature.testInputParameters 13: signatureId is not unique for objectId's. signatureId: " + signatureId); }
            }
            #endregion

            #region Test signature algorithm
            // test signature algorithm from policy
            if (string.IsNullOrWhiteSpace(digestAlgUri)) { throw new SignatureException(ErrorCode.PARAM_DIGEST_EMPTY, ErrorMessagesReader.GetErrorMessage(ErrorCode.PARAM_DIGEST_EMPTY), "XadesBpSignature.testInputParameters 14: Null digestAlgUri: " + digestAlgUri); }
            // After this point digestAlg is the single source for all digest and signature
            // algorithm choices.
            digestAlg = DigestHelper.ParseDigestAlgName(digestAlgUri);
            //test digestAlgUri and signatureAlgUri with signature policy
            if (!string.IsNullOrWhiteSpace(signaturePolicyIdentifier))
            {
                // Only with a policy: the normalized digest URI must pass the policy constraints.
                // Then the signature algorithm derived from digestAlg must pass them together with
                // the certificate's key length.
                digestAlgUri = DigestHelper.GetDigestAlgUri(digestAlg);
                if (!ConfigReader.CheckAlgorithmConstraints(digestAlgUri)) { throw new SignatureException(ErrorCode.DIGESTALG_SIGPOLICY_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.DIGESTALG_SIGPOLICY_ERROR), "DSignerSvrCades.testInputParameters 15: Invalid digest algorithm (" + digestAlgUri + ") for specified signature policy."); }

                /* Ak je poskytnuty certifikat, musi byt platny pre danu policy tak, aby jeho velkost modulu bola dostatocne velka. */
                signatureAlgUri = Tools.GetSignatureAlgUri(digestAlg);
                int algKeyLength = CertHelper.GetAlgorithmKeyLength(cert);
                if (!ConfigReader.CheckAlgorithmConstraints(signatureAlgUri, algKeyLength)) { throw new SignatureException(ErrorCode.SIGALG_SIGPOLICY_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.SIGALG_SIGPOLICY_ERROR), "DSignerSvrCades.testInputParameters 17: Invalid signature algorithm (" + signatureAlgUri + ") or key length (" + algKeyLength.ToString() + ") for specified signature policy."); }
            }
            #endregion

            #region Test unique element ids
            // Derives eight Ids from signatureId. For "Sig1" these are Sig1, Sig1SignatureValue,
            // Sig1KeyInfo, ReferenceSig1KeyInfo, Sig1SignedProperties,
            // ReferenceSig1SignedProperties, Sig1SignatureProperties and
            // ReferenceSig1SignatureProperties. An object id equal to any value already in the
            // table, such as "Sig1KeyInfo", is rejected as ambiguous.
            idsHT = new Hashtable();
            idsHT.Add("SignatureId", signatureId);
            idsHT.Add("SignatureValue", signatureId + "SignatureValue");
            idsHT.Add("KeyInfo", signatureId + "KeyInfo");
            idsHT.Add("ReferenceKeyInfo", "Reference" + signatureId + "KeyInfo");
            idsHT.Add("SignedProperties", signatureId + "SignedProperties");
            idsHT.Add("ReferenceSignedProperties", "Reference" + signatureId + "SignedProperties");
            idsHT.Add("SignatureProperties", signatureId + "SignatureProperties");
            idsHT.Add("ReferenceSignatureProperties", "Reference" + signatureId + "SignatureProperties");
            foreach (string id in objectIds)
            {
                if (!idsHT.ContainsValue(id)) { idsHT.Add(id, id); }
                else { throw new SignatureException(ErrorCode.OBJECT_ID_DUPLICITY, ErrorMessagesReader.GetErrorMessage(ErrorCode.OBJECT_ID_DUPLICITY), "XadesBpSignature.testInputParameters: Ambiguous objectId: " + id); }
            }
            #endregion
        }
        
        /// <summary>
        /// Streams the finished ds:Signature text and collects the Id attribute of every element in
        /// the ASiC, XMLDSig, XAdES or xzep namespace. A repeated Id raises
        /// OBJECT_PROCESSING_ERROR. Ids on elements in other namespaces are not checked.
        /// </summary>
        private void checkIds(string signature)
        {
            Hashtable table = new Hashtable(20);
            XmlTextReader tReader = new XmlTextReader(new StringReader(signature));
            while (tReader.Read())
            {
                if (tReader.NodeType == XmlNodeType.Element)
                {
                    if (tReader.NamespaceURI == asicNS || tReader.NamespaceURI == dsNS || tReader.NamespaceURI == xadesNS || tReader.NamespaceURI == xzepNS)
                    {
                        string id = tReader.GetAttribute("Id");
                        if (id != null)
                        {
                            if (table.ContainsKey(id))
                            {
                                //not all ids are unique
                                throw new SignatureException(ErrorCode.OBJECT_PROCESSING_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.OBJECT_PROCESSING_ERROR), "XadesBpSignature.checkIds: not all ids are unique: " + id);
                            }
                            else { table.Add(id, id); }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Returns true when System.Uri accepts the string as an absolute URI. Relative strings
        /// raise UriFormatException and give false. Only that exception type is caught.
        /// </summary>
        private bool uriValidation(string sourceURI)
        {
            try
            {
                Uri uri = new Uri(sourceURI);
                return true;
            }
            catch (UriFormatException)
            {
                return false;
            }
        }

        private void loadCertificate(byte[] cert)
        {
            try
            {
                // Any parse failure of the raw bytes becomes CERT_INIT_ERROR.
                certificate = new X509Certificate(cert);
            }
            catch (Exception e) { throw new SignatureException(ErrorCode.CERT_INIT_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.CERT_INIT_ERROR), "XadesBpSignature.loadCertificate 1: " + e.ToString()); }
        }

        /// <summary>
        /// Checks that local DateTime.Now lies inside the certificate's NotBefore and NotAfter.
        /// Every failure, including the validity check itself, comes out as PARAM_INVALID_CERT.
        /// </summary>
        private void testCertificate()
        {
            try
            {
                X509Certificate2 crt = new X509Certificate2(certificate.GetRawCertData());

                DateTime dtValidFrom = crt.NotBefore;
                DateTime dtValidTo = crt.NotAfter;

                if (dtValidFrom > DateTime.Now || dtValidTo < DateTime.Now) { throw new SignatureException(ErrorCode.PARAM_INVALID_CERT, ErrorMessagesReader.GetErrorMessage(ErrorCode.PARAM_INVALID_CERT), "XadesBpSignature.testCertificate 1: certificate is not valid"); }
            }
            catch (Exception e) { throw new SignatureException(ErrorCode.PARAM_INVALID_CERT, ErrorMessagesReader.GetErrorMessage(ErrorCode.PARAM_INVALID_CERT), "XadesBpSignature.testCertificate 10: " + e.ToString()); }
        }
      
        /// <summary>
        /// Returns the first host whose TypeName matches exactly. When none matches, it returns
        /// false and sets ph to null.
        /// </summary>
        private bool getPluginByObjectType(string objTypeName, out PluginHostBp ph)
        {
            foreach (PluginHostBp p in plugins)
            {
                if (p.TypeName == objTypeName)
                {
                    ph = p;
                    return true;
                }
            }
            ph = null;
            return false;
        }
        
        /// <summary>
        /// KeyInfo, SignedProperties and SignatureProperties are built first because SignedInfo
        /// contains their digests. SignedInfo is then canonicalized, hashed, passed through
        /// PrepareDigest and signed by the signer. The result is verified, assembled into
        /// ds:Signature and zipped.
        /// </summary>
        private void buildXades()
        {
            try
            {
                string keyInfo = createKeyInfo();
                string signedProps = createSignedProperties();
                string signatureProperties = createSignatureProperties();
                string signedInfo = createSignedInfo(signedProps, keyInfo, signatureProperties);
                if (signedInfo == "") { throw new SignatureException(ErrorCode.OBJECT_PROCESSING_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.OBJECT_PROCESSING_ERROR), "XadesBpSignature.buildXades 0: SignedInfo is empty"); }

                // The canonical stream is copied into an array of its reported length. These exact
                // bytes are both hashed and given to the verifier.
                Stream canSigInf = XmlHelper.Canonicalize(signedInfo);
                byte[] canSigInf2;
                canSigInf2 = new byte[canSigInf.Length];
                canSigInf.Read(canSigInf2, 0, canSigInf2.Length);
                canSigInf.Close();

                // The signer receives the output of PrepareDigest over the digest, not the raw
                // canonical bytes.
                byte[] canSigInfHash = DigestHelper.PrepareDigest(DigestHelper.ComputeDigest(canSigInf2, digestAlg), digestAlg);
                certificate.GetPublicKey();

                byte[] signedBytes;
                // The raw certificate goes along with the hash, so the signer can pick the
                // matching key.
                signer.SignHash(certificate.GetRawCertData(), canSigInfHash, out signedBytes);
                signatureValue = Convert.ToBase64String(signedBytes);
                signatureCreatedAt = DateTime.Now;

                // Checks the returned value against the certificate and the canonical SignedInfo
                // before anything is assembled.
                SignatureVerifier.VerifySign(certificate.GetRawCertData(), signedBytes, canSigInf2, digestAlg);

                // FormatBase64 supplies the Base64 text placed in the XML. The signatureValue
                // field keeps the plain Convert.ToBase64String form used for logging.
                string signature = createSignature(keyInfo, signedProps, signedInfo, XmlHelper.FormatBase64(signedBytes), signatureProperties);
                // createASiC also stores the XML text in xadesSignatures, which the timestamp
                // methods later read.
                signatureWithASiCEnvelope = createASiC(signature);
                checkIds(signature);
            }
            catch (DSignerException) { throw; }
            catch (Exception e) { throw new SignatureException(ErrorCode.SIGNED_XML_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.SIGNED_XML_ERROR), "XadesBpSignature.buildXades 100: exception: " + e.ToString()); }
        }
       
        /// <summary>
        /// Rebuilds the per-signature lists from the added objects. It must run after
        /// testInputParamaters, because the two fixed DataObjectFormat entries read idsHT. Each
        /// plugin's SetData receives digestAlg and must succeed. Otherwise the run stops with that
        /// plugin's ErrorMessage.
        /// </summary>
        private void processData()
        {
            signedFiles.Clear();
            dsReferences.Clear();
            xadesDof.Clear();
            odfFileEntries.Clear();
            xadesDof.Add(createKeyInfoDof());
            xadesDof.Add(createSignaturePropertiesDof());

            foreach (object obj in objects)
            {
                PluginHostBp ph = null;
                if (getPluginByObjectType(obj.GetType().ToString(), out ph))
                {
                    if (ph.SetData(obj, digestAlg))
                    {
                        // The object bytes, references and formats are collected in object order,
                        // so the zip entries, the references and the formats all follow the order
                        // of the Add calls.
                        signedFiles.Add(new KeyValuePair<string, byte[]>(ph.GetObjectId(obj), ph.GetObjectData()));
                        foreach (string dsr in ph.GetDSRefernces())
                        {
                            dsReferences.Add(dsr);
                        }
                        foreach (string dsr in ph.GetXadesDataObjectFormats())
                        {
                            xadesDof.Add(dsr);
                        }
                        // The manifest entry uses the object id as its path and the plugin's MIME
                        // type, matching the zip entry name used in createASiC.
                        odfFileEntries.Add(new OdfManifest.FileEntry(ph.GetObjectId(obj), null, ph.GetMimeType(), null));
                    }
                    else { throw new SignatureException(ErrorCode.OBJECT_PROCESSING_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.OBJECT_PROCESSING_ERROR), string.Format("XadesBpSignature.processData 5: SetData error for object: " + obj.GetType().ToString() + ", objectId: " + ph.GetObjectId(obj) + ". Description: " + ph.ErrorMessage)); }
                }
                else { throw new SignatureException(ErrorCode.UNKNOWN_OBJECT, ErrorMessagesReader.GetErrorMessage(ErrorCode.UNKNOWN_OBJECT), "processData 10: Unknown object: " + obj.GetType().ToString()); }
            }
        }
                
        /// <summary>
        /// Loads xadesSignatures and finds /asic:XAdESSignatures/ds:Signature/ds:SignatureValue. It
        /// returns that element canonicalized after BeforeCanonicalize. It returns null when the
        /// element is missing or the canonicalization throws.
        /// </summary>
        private byte[] getSignatureTimeStampOctetStream()
        {
           XmlTextReader canWriter = new XmlTextReader(xadesSignatures, XmlNodeType.Element, null);
            canWriter.Normalization = true;

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(canWriter);
            canWriter.Close();

            XmlNamespaceManager nsmgr = new XmlNamespaceManager(xmlDoc.NameTable);
            nsmgr.AddNamespace("xades", xadesNS);
            nsmgr.AddNamespace("ds", dsNS);
            nsmgr.AddNamespace("xzep", xzepNS);
            nsmgr.AddNamespace("asic", asicNS);
            // The path is absolute, so only a ds:Signature directly under the asic root is
            // considered.
            XmlNode sigValue = xmlDoc.SelectSingleNode("/asic:XAdESSignatures/ds:Signature/ds:SignatureValue", nsmgr);
            if (sigValue == null) { return null; }
            try
            {
                // The cast relies on Canonicalize returning a MemoryStream. Any exception here
                // turns into a null result.
                return ((MemoryStream)XmlHelper.Canonicalize(XmlHelper.BeforeCanonicalize(sigValue))).ToArray();
            }
            catch (Exception) { return null; }
        }
        
        /// <summary>
        /// Parses and validates the token, then recomputes the digest of the canonical
        /// SignatureValue with the token's message imprint algorithm. The Base64 forms are
        /// compared, and on a match the signature is extended and zipped again. On any mismatch or
        /// failure, tokenInfo may already be set, and the caller clears it.
        /// </summary>
        private void addSignatureTimestamp(byte[] tsToken, byte[] tsCert)
        {
            string extendedSignature = null;
            try
            {
                string err;
                if (string.IsNullOrWhiteSpace(xadesSignatures)) { throw new SignatureException(ErrorCode.TS_PROCESSING_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.TS_PROCESSING_ERROR), "XadesBpSignature.addSignatureTimestamp 1: signature is null or empty"); }
                tokenInfo = TspHelper.GetTimeStampTokenInfo(tsToken, tsCert, out err);
                if (tokenInfo == null) { throw new SignatureException(ErrorCode.TS_PROCESSING_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.TS_PROCESSING_ERROR), "XadesBpSignature.addSignatureTimestamp 2: " + err); }
                if (!TspHelper.ValidateTimeStampToken(tokenInfo.TsToken, out err)) { throw new SignatureException(ErrorCode.TS_PROCESSING_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.TS_PROCESSING_ERROR), "XadesBpSignature.addSignatureTimestamp 3: " + err); }

                // The algorithm comes from the token, not from the request, so the check holds
                // whatever digest the request used.
                string encGt = Convert.ToBase64String(DigestHelper.ComputeDigest(getSignatureTimeStampOctetStream(), tokenInfo.MessageImprintDigestAlg));
                string encGtsAti = Convert.ToBase64String(tokenInfo.MessageImprint);
                if(encGt != encGtsAti)
                {
                    throw new SignatureException(ErrorCode.TS_PROCESSING_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.TS_PROCESSING_ERROR), "XadesBpSignature.addSignatureTimestamp 6: different hash value='" + encGt + "' != '"+ encGtsAti +"'.");
                }
                
                // The extended text replaces xadesSignatures through createASiC. This is why the
                // caller saves the plain text beforehand.
                extendedSignature = extendEPES2T(tokenInfo.TsToken);
                signatureAndTimeStampWithASiCEnvelope = createASiC(extendedSignature);
            }
            catch (DSignerException) { throw; }
            catch (Exception e) { throw new SignatureException(ErrorCode.TS_PROCESSING_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.TS_PROCESSING_ERROR), "XadesBpSignature.addSignatureTimestamp 10: " + e.ToString()); }
        }
        
        /// <summary>
        /// Reloads the stored signature, appends UnsignedProperties to the first
        /// xades:QualifyingProperties after its SignedProperties, and returns the root's InnerXml.
        /// The result is the bare ds:Signature, the same form createASiC expects.
        /// </summary>
        private string extendEPES2T(byte[] tsToken)
        {
            XmlTextReader canWriter = new XmlTextReader(xadesSignatures, XmlNodeType.Element, null);
            canWriter.Normalization = true;

            XmlDocument newXmlDoc = new XmlDocument();
            newXmlDoc.Load(canWriter);
            canWriter.Close();

            XmlNamespaceManager nsmgr = new XmlNamespaceManager(newXmlDoc.NameTable);
            nsmgr.AddNamespace("xades", xadesNS);
            nsmgr.AddNamespace("ds", dsNS);

            XmlNode qualifyingProperties = newXmlDoc.SelectSingleNode("/.//xades:QualifyingProperties", nsmgr);
            // Reuses the prefix that is in scope on QualifyingProperties, so the new elements
            // share the namespace declaration already present.
            string prefix = newXmlDoc.SelectSingleNode(".//xades:QualifyingProperties", nsmgr).GetPrefixOfNamespace(xadesNS);
            XmlNode node = createUnsignedProperties(newXmlDoc, prefix, tsToken);
            qualifyingProperties.AppendChild(node);

            return newXmlDoc.DocumentElement.InnerXml;
        }
        
        /// <summary>
        /// Builds UnsignedProperties, then UnsignedSignatureProperties, then SignatureTimeStamp,
        /// then EncapsulatedTimeStamp, which holds the Base64 token. The timestamp Id follows the
        /// same pattern as idsHT, for example "Sig1SignatureTimeStamp".
        /// </summary>
        private XmlNode createUnsignedProperties(XmlDocument xmlDoc, string prefix, byte[] tsToken)
        {
            XmlElement ut = xmlDoc.CreateElement(prefix, "UnsignedProperties", xadesNS);
            XmlElement ust = xmlDoc.CreateElement(prefix, "UnsignedSignatureProperties", xadesNS);
            XmlElement sts = xmlDoc.CreateElement(prefix, "SignatureTimeStamp", xadesNS);
            sts.SetAttribute("Id", signatureId + "SignatureTimeStamp");
            XmlElement ets = xmlDoc.CreateElement(prefix, "EncapsulatedTimeStamp", xadesNS);
            XmlText etsElemVal = xmlDoc.CreateTextNode(Convert.ToBase64String(tsToken));
            ets.AppendChild(etsElemVal);
            sts.AppendChild(ets);
            ust.AppendChild(sts);
            ut.AppendChild(ust);
            return ut;
        }
        
        /// <summary>
        /// Writes ds:KeyInfo with the Base64 certificate, the issuer name, the decimal serial
        /// number and the subject. The namespace declarations are written as plain attributes, so
        /// the fragment stands alone when createSignedInfo canonicalizes and hashes it.
        /// </summary>
        private string createKeyInfo()
        {
            StringWriter swKeyInfo = new StringWriter();
            XmlTextWriter ki = new XmlTextWriter(swKeyInfo);
            ki.WriteStartElement("ds:KeyInfo");
            ki.WriteAttributeString("Id", idsHT["KeyInfo"].ToString());
            ki.WriteAttributeString("xmlns:ds", dsNS);
            ki.WriteAttributeString("xmlns:asic", asicNS);

            ki.WriteStartElement("ds:X509Data");

            ki.WriteElementString("ds:X509Certificate", XmlHelper.FormatBase64(certificate.GetRawCertData()));
            ki.WriteStartElement("ds:X509IssuerSerial");

            // XmlTextWriter escapes the issuer here. The string-built SignedProperties has to
            // escape it explicitly instead.
            ki.WriteElementString("ds:X509IssuerName", certificate.Issuer);

            ki.WriteElementString("ds:X509SerialNumber", CertHelper.GetSerialNumberDec(certificate.GetRawCertData()));
            ki.WriteEndElement();

            ki.WriteElementString("ds:X509SubjectName", certificate.Subject);

            ki.WriteEndElement();
            ki.WriteEndElement();
            ki.Close();

            return swKeyInfo.ToString();
        }

        /// <summary>
        /// Points at the Reference element's Id ("#ReferenceSig1KeyInfo"), not at KeyInfo itself,
        /// and declares the KeyInfo content as application/xml.
        /// </summary>
        private string createKeyInfoDof()
        {
            StringWriter swKeyInfo = new StringWriter();
            XmlTextWriter dof = new XmlTextWriter(swKeyInfo);
            dof.WriteStartElement("xades:DataObjectFormat");
            dof.WriteAttributeString("ObjectReference", "#" + (string)idsHT["ReferenceKeyInfo"]);
            dof.WriteElementString("xades:MimeType", "application/xml");
            dof.WriteEndElement();
            dof.Close();
            return swKeyInfo.ToString();
        }
        
        /// <summary>
        /// Emits the references in this order: SignedProperties, the plugin references in object
        /// order, SignatureProperties, then KeyInfo. Each digest is taken over the canonicalized
        /// standalone fragment with digestAlg. That is why each fragment carries its own namespace
        /// declarations.
        /// </summary>
        private string createSignedInfo(string signedProps, string keyInfo, string signatureProperies)
        {
            string signedInfo = "<ds:SignedInfo xmlns:ds=\"" + dsNS + "\" xmlns:asic=\"" + asicNS + "\">" +
                                "<ds:CanonicalizationMethod Algorithm=\"" + Lorbenia.Kep.DSigner.Utils.XmlHelper.C14NAlgUri + "\" />";
            
            // Set here as well, so signatureAlgUri is filled even when no policy check derived it
            // earlier.
            signatureAlgUri = Tools.GetSignatureAlgUri(digestAlg);
            signedInfo +=   "<ds:SignatureMethod Algorithm=\"" + signatureAlgUri + "\" />" +
                            "<ds:Reference Id=\"" + idsHT["ReferenceSignedProperties"]?.ToString() + "\" Type=\"http://uri.etsi.org/01903#SignedProperties\" URI=\"#" + idsHT["SignedProperties"]?.ToString() + "\">" +
                            "<ds:Transforms><ds:Transform Algorithm=\"" + Lorbenia.Kep.DSigner.Utils.XmlHelper.C14NAlgUri + "\" /></ds:Transforms>" +
                            "<ds:DigestMethod Algorithm=\"" + DigestHelper.GetDigestAlgUri(digestAlg) + "\" />" +
                            "<ds:DigestValue>" + XmlHelper.FormatBase64(DigestHelper.ComputeDigest(XmlHelper.Canonicalize(signedProps), digestAlg)) + "</ds:DigestValue>" +
                            "</ds:Reference>";

            foreach (string dsr in dsReferences)
            {
                signedInfo += dsr;
            }

            signedInfo += "<ds:Reference Id=\"" + idsHT["ReferenceSignatureProperties"]?.ToString() + "\" Type=\"http://www.w3.org/2000/09/xmldsig#SignatureProperties\" URI=\"#" + idsHT["SignatureProperties"]?.ToString() + "\">" +
                                "<ds:Transforms><ds:Transform Algorithm=\"" + Lorbenia.Kep.DSigner.Utils.XmlHelper.C14NAlgUri + "\" /></ds:Transforms>" +
                                "<ds:DigestMethod Algorithm=\"" + DigestHelper.GetDigestAlgUri(digestAlg) + "\" />" +
                                "<ds:DigestValue>" + XmlHelper.FormatBase64(DigestHelper.ComputeDigest(XmlHelper.Canonicalize(signatureProperies), digestAlg)) + "</ds:DigestValue>" +
                                "</ds:Reference>" +
                                "<ds:Reference Id=\"" + idsHT["ReferenceKeyInfo"]?.ToString() + "\" Type=\"http://www.w3.org/2000/09/xmldsig#Object\" URI=\"#" + idsHT["KeyInfo"]?.ToString() + "\">" +
                                "<ds:Transforms><ds:Transform Algorithm=\"" + Lorbenia.Kep.DSigner.Utils.XmlHelper.C14NAlgUri + "\" /></ds:Transforms>" +
                                "<ds:DigestMethod Algorithm=\"" + DigestHelper.GetDigestAlgUri(digestAlg) + "\" />" +
                                "<ds:DigestValue>" + XmlHelper.FormatBase64(DigestHelper.ComputeDigest(XmlHelper.Canonicalize(keyInfo), digestAlg)) + "</ds:DigestValue>" +
                                "</ds:Reference>" +
                                "</ds:SignedInfo>";
            return signedInfo;
        }

        /// <summary>
        /// Wraps SignedProperties in QualifyingProperties, whose Target points back at the
        /// ds:Signature Id.
        /// </summary>
        private string createQualifyingPropertiesObject(string signedProperties)
        {
            string obj = "<ds:Object>";
            obj += "<xades:QualifyingProperties xmlns:xades=\"" + xadesNS + "\" Target=\"#" + signatureId + "\">";
            obj += signedProperties;
            obj += "</xades:QualifyingProperties>";
            obj += "</ds:Object>";
            return obj;
        }
        
        /// <summary>
        /// Built by string concatenation, so any value taken from outside must already be XML-safe,
        /// or be escaped as Issuer is. Its canonical form is what the first SignedInfo reference
        /// digests.
        /// </summary>
        private string createSignedProperties()
        {
            string signedProps =    "<xades:SignedProperties Id=\"" + idsHT["SignedProperties"]?.ToString() + "\" xmlns:ds=\"" + dsNS + "\" xmlns:asic=\"" + asicNS + "\" xmlns:xades=\"" + xadesNS + "\">";
            signedProps += "<xades:SignedSignatureProperties>";
            // With this format, a local time of 14:05:09 at offset +01:00 ends in
            // "T14:05:09+01:00".
            signedProps += "<xades:SigningTime>" + signingTimeUtc.ToString("yyyy'-'MM'-'ddTHH':'mm':'sszzz") + "</xades:SigningTime>";
            signedProps += "<xades:SigningCertificate><xades:Cert>";
            signedProps += "<xades:CertDigest>";
            // The declared method comes from the digestAlgUri field set in Sign, and it matches
            // the digestAlg used on the next line.
            signedProps += "<ds:DigestMethod Algorithm=\"" + digestAlgUri + "\"/>";
            signedProps += "<ds:DigestValue>" + XmlHelper.FormatBase64(DigestHelper.ComputeDigest(certificate.GetRawCertData(), digestAlg)) + "</ds:DigestValue>";
            signedProps += "</xades:CertDigest>";
            signedProps += "<xades:IssuerSerial>";
            signedProps += "<ds:X509IssuerName>" + System.Security.SecurityElement.Escape(certificate.Issuer) + "</ds:X509IssuerName>";
            signedProps += "<ds:X509SerialNumber>" + CertHelper.GetSerialNumberDec(certificate.GetRawCertData()) + "</ds:X509SerialNumber>";
            signedProps += "</xades:IssuerSerial>";
            signedProps += "</xades:Cert></xades:SigningCertificate>";
            // The policy block is written only while ConfigReader holds a policy identifier. Its
            // hash and hash algorithm come from configuration, and the returned algorithm can
            // differ from the one requested.
            if (ConfigReader.SPIdentifier != "")
            {
                signedProps += "<xades:SignaturePolicyIdentifier><xades:SignaturePolicyId>";
                signedProps += "<xades:SigPolicyId><xades:Identifier>" + ConfigReader.SPIdentifier + "</xades:Identifier></xades:SigPolicyId>";
                string spDigestAlgUri;
                string spDigestValue = ConfigReader.GetSPDigestValue(DigestHelper.GetDigestAlgUri(digestAlg), out spDigestAlgUri);
                signedProps += "<xades:SigPolicyHash><ds:DigestMethod Algorithm=\"" + spDigestAlgUri + "\" /><ds:DigestValue>" + XmlHelper.FormatBase64(spDigestValue) + "</ds:DigestValue></xades:SigPolicyHash>";
                signedProps += "</xades:SignaturePolicyId></xades:SignaturePolicyIdentifier>";
            }            
            signedProps += "</xades:SignedSignatureProperties><xades:SignedDataObjectProperties>";
            // The KeyInfo and SignatureProperties formats come first, followed by the plugins'
            // formats, as processData added them.
            foreach (string dof in xadesDof)
            {
                signedProps += dof;
            }
            signedProps += "</xades:SignedDataObjectProperties></xades:SignedProperties>";
            return signedProps;
        }
        
        /// <summary>
        /// Both SignatureProperty elements target the signature Id. The first carries the xzep
        /// namespace as the format version. The second lists the class name and assembly version,
        /// then every plugin's type name and version. All of this is signed, so a change in plugins
        /// or versions changes the signed content.
        /// </summary>
        private string createSignatureProperties()
        {
            string signedProps = "";
            signedProps =   "<ds:SignatureProperties Id=\"" + idsHT["SignatureProperties"]?.ToString() + "\" xmlns:ds=\"" + dsNS + "\" xmlns:xzep=\"" + xzepNS + "\" xmlns:asic=\"" + asicNS + "\">" + 
                            "<ds:SignatureProperty Target=\"#" + signatureId + "\">" + 
                            "<xzep:SignatureVersion>" + xzepNS + "</xzep:SignatureVersion>"+
                            "</ds:SignatureProperty>" + 
                            "<ds:SignatureProperty Target=\"#" + signatureId + "\">";

            signedProps += "<xzep:ProductInfos>";
            signedProps += "<xzep:ProductInfo>";
            signedProps += "<xzep:ProductName>" + typeof(XadesBpSignature).FullName + "</xzep:ProductName>";
            signedProps += "<xzep:ProductVersion>" + Assembly.GetExecutingAssembly().GetName().Version.ToString() + "</xzep:ProductVersion>";
            signedProps += "</xzep:ProductInfo>";
            foreach (PluginHostBp ph in plugins)
            {
                signedProps += "<xzep:ProductInfo>";
                signedProps += "<xzep:ProductName>" + ph.TypeName + "</xzep:ProductName>";
                signedProps += "<xzep:ProductVersion>" + ph.PluginVersion + "</xzep:ProductVersion>";
                signedProps += "</xzep:ProductInfo>";
            }
            signedProps += "</xzep:ProductInfos>";

            signedProps +=  "</ds:SignatureProperty>" + 
                            "</ds:SignatureProperties>";
            return signedProps;
        }
        
        /// <summary>
        /// Like createKeyInfoDof, but it points at the SignatureProperties reference Id.
        /// </summary>
        private string createSignaturePropertiesDof()
        {
            StringWriter swSignatureProps = new StringWriter();
            XmlTextWriter dof = new XmlTextWriter(swSignatureProps);
            dof.WriteStartElement("xades:DataObjectFormat");
            dof.WriteAttributeString("ObjectReference", "#" + (string)idsHT["ReferenceSignatureProperties"]);
            dof.WriteElementString("xades:MimeType", "application/xml");
            dof.WriteEndElement();
            dof.Close();
            return swSignatureProps.ToString();
        }
        
        /// <summary>
        /// Assembles the elements in this order: SignedInfo, SignatureValue, KeyInfo, the
        /// QualifyingProperties object, then the SignatureProperties object. The fragments are
        /// inserted exactly as they were hashed, so their canonical forms match the digests in
        /// SignedInfo.
        /// </summary>
        private string createSignature(string keyInfo, string signedProps, string signedInfo, string signatureValue, string signatureProperies)
        {
            string signature = "<ds:Signature Id=\"" + signatureId + "\" xmlns:ds=\"" + dsNS + "\">";
            signature += signedInfo;
            signature +=   "<ds:SignatureValue Id=\"" + idsHT["SignatureValue"]?.ToString() + "\">" + signatureValue + "</ds:SignatureValue>";
            signature += keyInfo;
            signature += createQualifyingPropertiesObject(signedProps);
            signature += "<ds:Object>" + signatureProperies + "</ds:Object>";
            signature += "</ds:Signature>";
            return signature;
        }
        
        /// <summary>
        /// Wraps the signature in an asic:XAdESSignatures document and zips it. The entries are
        /// mimetype, each object under its id, META-INF/signatures.xml and META-INF/manifest.xml.
        /// </summary>
        private byte[] createASiC(string signature)
        {
            MemoryStream msAsic = new MemoryStream();
            XmlTextWriter xw = new XmlTextWriter(msAsic, Encoding.UTF8);
            xw.WriteStartDocument();
            xw.WriteStartElement("asic:XAdESSignatures");
            xw.WriteAttributeString("xmlns:asic", asicNS);
            // WriteRaw inserts the signature text unchanged. Escaping or reformatting it would
            // break the digests it carries.
            xw.WriteRaw(signature);
            xw.WriteEndElement();
            xw.WriteEndDocument();
            xw.Close();

            // The BOM is stripped so the stored signatures.xml and xadesSignatures start directly
            // with the XML declaration.
            byte[] xmlData = XmlHelper.RemoveBOM(msAsic.ToArray());
            msAsic.Close();
            // The timestamp path also calls this method, so after CreateXAdESBeldebexBpT this field
            // holds the timestamped form. Any later call reads that form, not the plain signature.
            xadesSignatures = Encoding.UTF8.GetString(xmlData);
            MemoryStream finalStream = new MemoryStream();
            ZipStorer zipStorer = ZipStorer.Create(finalStream, "");

            MemoryStream miemeBits = null;
            miemeBits = new MemoryStream(Encoding.UTF8.GetBytes("application/vnd.etsi.asic-e+zip"));
            // Per the ASiC container format, mimetype comes first and is stored uncompressed, so
            // readers can identify the container type from its first bytes.
            zipStorer.AddStream(ZipStorer.Compression.Store, "mimetype", miemeBits, DateTime.Now, "mimetype");
            foreach (KeyValuePair<string, byte[]> file in signedFiles)
            {
                miemeBits = new MemoryStream(file.Value);
                // The object id is used as the entry name, so an id containing slashes becomes a
                // folder path inside the zip.
                zipStorer.AddStream(ZipStorer.Compression.Deflate, file.Key, miemeBits, DateTime.Now, "");
            }
            miemeBits = new MemoryStream(xmlData);
            zipStorer.AddStream(ZipStorer.Compression.Deflate, "META-INF/signatures.xml", miemeBits, DateTime.Now, "");

            OdfManifest odfM = new OdfManifest(odfFileEntries);
            miemeBits = new MemoryStream(XmlHelper.RemoveBOM(odfM.GetOdfManifest()));
            // The manifest lists the same ids and MIME types that processData recorded for the
            // object entries.
            zipStorer.AddStream(ZipStorer.Compression.Deflate, "META-INF/manifest.xml", miemeBits, DateTime.Now, "");

            zipStorer.Close();
            return finalStream.ToArray();
        }
    }
}
