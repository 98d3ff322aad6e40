/*
 * Builds enveloped XAdES-EPES signatures over objects supplied by the caller, signing with a key
 * held on a PKCS#11 token, and can later extend a finished signature with an RFC 3161 time stamp.
 * AddObject matches each object to a loaded plugin by type name. A SignXX call then checks inputs
 * and policy in testInputParamaters, collects each plugin's ds:Object, ds:Reference, manifest and
 * DataObjectFormat fragments in processData, and assembles KeyInfo, SignedProperties,
 * SignatureProperties and SignedInfo as strings in buildXades. The canonical SignatureValue is
 * hashed for the time stamp request, and hashed again when the response arrives before
 * UnsignedProperties are appended. All state lives in instance fields, so the order is AddObject,
 * SignXX, GetSignatureTimeStampRequest, CreateXAdESBeldebexT, and results are read back through
 * getters and numeric codes.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;
using System.Security.Cryptography.Xml;
using System.Runtime.InteropServices;

using Lorbenia.Beldebex.DSignerSvrXades;
using Lorbenia.Beldebex.DSignerCorePkcs11;
using Lorbenia.Beldebex.DSignerSvrXades.Plugin;
using Lorbenia.Beldebex.DBulkSignerXades.Forms;

namespace Lorbenia.Beldebex.DBulkSignerXades
{
    /// <summary>
    /// Коммонент для создания XAdES-EPES подписи.
    /// </summary>
    public class DBulkSignerXades : IDBulkSignerXades
    {
        /// <summary>
        /// Перечень поддерживаемых версий namespace-ов ЭПО
        /// </summary>
        internal class EnvelopeNamespaces
        {
            /// <summary>
            /// Envelope namespace for each format version; the SignXX method picks one. The choice
            /// also decides whether SigningTime is optional (v1.1 only), whether envelope Id and
            /// URI are checked (not v1.0), whether the time stamp is compared with the signing time
            /// (v1.0 and v1.1), and whether the KeyInfo reference carries a Type attribute (not
            /// v2.0).
            /// </summary>
            internal const string EnvelopeNS10 = "http://www.lorbenia.sk/ep/signature_formats/xades_beldebex/v1.0";
            internal const string EnvelopeNS11 = "http://www.lorbenia.sk/ep/signature_formats/xades_beldebex/v1.1";
            internal const string EnvelopeNS20 = "http://www.lorbenia.sk/ep/signature_formats/xades_beldebex/v2.0";
        }

        // Chybove kody
        private const int kNO_ERROR = 0;
        private const int kEXCEPTION = 100;
        private const int kSIGNER_NOT_CONFIGURED = 101;
        private const int kBUILD_XADES_EXCEPTION = 106;
        private const int kLOAD_CERTIFICATE_ERROR = 108;
        private const int kINVALID_CERTIFICATE_FORMAT = 115;
        private const int kSIGNATURE_VERIFICATION_ERROR = 119;
        private const int kINVALID_CERTIFICATE_DATE = 124;
        private const int kINVALID_DIGEST_ALG = 127;
        private const int kOBJECTS_EMPTY = 128;
        private const int kSIGNATURE_ID_EMPTY = 129;
        private const int kSIGNATURE_ID_INVALID = 130;
        private const int kNOT_UNIQUE_ID = 131;
        private const int kADD_OBJECT_DUPLICATE_OBJECTID = 132;
        private const int kADD_OBJECT_UNKNOWN_OBJECT = 133;
        private const int kADD_OBJECT_ERROR = 134;
        private const int kINVALID_ARGUMENT = 134;
        private const int kIDS_NOT_UNIQUE = 134;
        private const int kUNKNOWN_OBJECT = 135;
        private const int kADD_OBJECT_NULL_OBJECT = 137;
        private const int kINVALID_SIGNATURE_POLICY = 138;
        private const int kENVELOPE_ID_INVALID = 139;
        private const int kNOT_UNIQUE_ENVELOPE_ID = 140;
        private const int kENVELOPE_URI_NOT_CORRECT = 141;
        private const int kINVALID_SIGN_POLICY_ALG = 142;
        private const int kINVALID_SIGN_POLICY_KEY = 143;
        private const int kNO_DIGEST_ALG_AVAIALBLE = 144;

        // URI hash algoritmov
        private const string kSHA1Uri = "http://www.w3.org/2000/09/xmldsig#sha1";
        /// <summary>
        /// Matched in getSignatureTimeStampRequest after the input is lower-cased, so these switch
        /// labels must stay entirely lower case to be reachable.
        /// </summary>
        private const string kSHA256Uri = "http://www.w3.org/2001/04/xmlenc#sha256";
        private const string kSHA384Uri = "http://www.w3.org/2001/04/xmldsig-more#sha384";
        private const string kSHA512Uri = "http://www.w3.org/2001/04/xmlenc#sha512";

        /// <summary>
        /// Id для формирования атрибута Id подписываемой ноды Signature.
        /// </summary>
        private string signatureId = "";
        /// <summary>
        /// Идентификатор запроса подписи, генерируется как новый GUID.
        /// </summary>
        private string requestId = "";
        // XmlSignature
        private Core.DigestAlgs digestAlg;
        /// <summary>
        /// Set in signData to the normalized URI of digestAlg once validation passes, and written
        /// into CertDigest. signatureAlgUri is filled later, in createSignedInfo.
        /// </summary>
        private string digestAlgUri = "";
        private string signatureAlgUri = "";
        /// <summary>
        /// Parsed from the configured DER bytes in loadCertificate and used for KeyInfo,
        /// SigningCertificate, the token public key and self-verification. It stays null until a
        /// SignXX call reaches loadCertificate, which is why GetSignerIdentification catches.
        /// </summary>
        private X509Certificate certificate;

        /// <summary>
        /// Output of the last buildXades that got as far as createEnvelope. An empty value is what
        /// blocks time stamp requests and CreateXAdESBeldebexT, and this string is also the source
        /// that both time stamp hashes are taken from.
        /// </summary>
        private string signedXmlWithEnvelope = "";
        // EnvelopeAttributes
        private string dataEnvelopeURI = "";
        /// <summary>
        /// Attributes of the DataEnvelope element, filled by Sign11 and Sign20. Sign clears them,
        /// so a v1.0 envelope carries none of them.
        /// </summary>
        private string dataEnvelopeId = "";
        private string dataEnvelopeDesc = "";
        // XmlSignature
        private bool includeSigningTime;
        /// <summary>
        /// includeSigningTime is the caller's wish. signingTime is the decision testInputParamaters
        /// derives from it, the envelope version and the policy, and createSignedProperties reads
        /// only signingTime.
        /// </summary>
        private bool signingTime;
        /// <summary>
        /// Filled from local DateTime.Now in testInputParamaters only when signingTime is true, and
        /// converted with ToUniversalTime where it is read or compared.
        /// </summary>
        private DateTime signingTimeUtc = DateTime.MinValue;

        /// <summary>
        /// XAdES-T result built by extendEPES2T. It is reset at the start of every
        /// CreateXAdESBeldebexT so a failed extension never returns an older value.
        /// </summary>
        private string signedXmlWithEnvelopeAndTimeStamp = "";
        // Helpers
        private Hashtable idsHT;
        /// <summary>
        /// Starts true and becomes false only at the end of a fully successful initializeSigner.
        /// Signer failures set it back to true.
        /// </summary>
        private bool needsConfiguration = true;

        private string dsNS = "http://www.w3.org/2000/09/xmldsig#";
        private string xadesNS = "http://uri.etsi.org/01903/v1.3.2#";
        /// <summary>
        /// Empty until a SignXX call sets it. Every fragment builder, XPath lookup and version
        /// branch below reads it.
        /// </summary>
        private string envelopeNS = "";

        private DBulkSignerCorePkcs11 signer;
        /// <summary>
        /// Parsed time stamp token from the last accepted response. Null whenever no valid T form
        /// exists, which the time stamp getters rely on.
        /// </summary>
        private Lorbenia.Beldebex.DSignerSvrXades.TimeStampTokenInfo tokenInfo;
        /// <summary>
        /// Nonce sent in the last request. Only a positive value is compared with the response; -1
        /// from the short overload, or a failed request, disables the comparison.
        /// </summary>
        private long nonce;
        private int lastErrorCode;
        /// <summary>
        /// True only after the error message resource loaded and any configured signer passed its
        /// checks. While false, the error message getters return a fixed text.
        /// </summary>
        private bool isInitialized;
        /// <summary>
        /// Holds only the most recent message passed to log; each call overwrites it.
        /// </summary>
        private string errorDescription;
        private XmlDocument errorMessagesDoc;
        /// <summary>
        /// objects and objectIds are parallel lists appended together in AddObject, so index i of
        /// one matches index i of the other. SignXX does not empty them; only ClearObjects does, so
        /// objects accumulate across signatures otherwise.
        /// </summary>
        private ArrayList objects = new ArrayList();
        private ArrayList objectIds = new ArrayList();
        /// <summary>
        /// Loaded once in the constructor and enumerated by AddObject, processData and
        /// createSignatureProperties.
        /// </summary>
        private ArrayList plugins;

        //polozky pri procesovani nahravania dat
        private StringCollection dsObjets = new StringCollection();
        private StringCollection dsManifests = new StringCollection();
        private StringCollection xadesDof = new StringCollection();
        private StringCollection dsReferences = new StringCollection();

        /// <summary>
        /// Kept only for the text that logSign builds. signatureCreatedAt stays DateTime.MinValue
        /// when token signing fails.
        /// </summary>
        private DateTime signatureCreatedAt = DateTime.MinValue;
        private string signatureValue = "";

        /// <summary>
        /// Vytvorenie koeficientu a načítanie konfigurácie komponentu
        /// </summary>
        public DBulkSignerXades()
        {
            // Plugins are loaded before initialize so AddObject works even when initialization
            // fails. A failure there is visible only through lastErrorCode and
            // GetErrorDescription, because the constructor does not throw.
            plugins = PluginTools.LoadPlugins();
            initialize();
        }

        /// <summary>
        /// Odstránenie komponentu z pamäte
        /// </summary>
        ~DBulkSignerXades()
        {
            // Releases the PKCS#11 session object when the instance is collected. isInitialized is
            // cleared so the error message getters fall back to their fixed text.
            isInitialized = false;
            if (signer != null)
            {
                signer.Dispose();
            }
        }

        /// <summary>
        /// Vráti TRUE ak je komponent bez konfigurácie
        /// </summary>
        public bool NeedsConfiguration
        {
            get { return this.needsConfiguration; }
        }

        // inicializuje konfiguracne premenne
        private int initialize()
        {
            // Error state is reset on every call, so each SignXX starts with a clean lastErrorCode
            // before its own checks run.
            lastErrorCode = 0;
            errorDescription = string.Empty;
            try
            {
                // Later calls only reload ConfigReader and do not rerun initializeSigner.
                // needsConfiguration therefore keeps whatever the last signer check or failed
                // signing left, and only a successful Configure clears it again.
                if (isInitialized)
                {
                    ConfigReader.Initialize();
                    return lastErrorCode;
                }

                // The resource name is the runtime type's namespace followed by ErrorMessages.xml,
                // so the embedded file must sit in that namespace.
                Stream xmlStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(string.Format("{0}.ErrorMessages.xml", this.GetType().Namespace));
                if (xmlStream == null)
                {
                    throw new Exception("Can't read resource " +
                        this.GetType().Namespace + ".ErrorMessages.xml");
                }
                // The whole resource is read in a single Read call into a buffer sized by the
                // stream length, then decoded as UTF-8 below.
                byte[] data = new byte[Convert.ToInt32(xmlStream.Length)];
                xmlStream.Read(data, 0, data.Length);
                xmlStream.Close();

                errorMessagesDoc = new XmlDocument();
                errorMessagesDoc.LoadXml(Encoding.UTF8.GetString(data));

                // Without stored signer properties no signer is created and needsConfiguration
                // stays true, so every SignXX returns kSIGNER_NOT_CONFIGURED until Configure
                // stores settings.
                if (ConfigReader.SignerProperties != null)
                {
                    // Inicializuj PKCS#11 signer
                    initializeSigner();
                }

                // Set only after everything above succeeded. If an exception occurs it stays
                // false, so the next call repeats the full load.
                isInitialized = true;
            }
            catch (Exception e)
            {
                // A nonzero code already set by the signer inside initializeSigner is kept;
                // otherwise the generic kEXCEPTION is reported. Either way the stack trace goes to
                // errorDescription.
                if (lastErrorCode == 0) { lastErrorCode = kEXCEPTION; }
                log(this.GetType().Name + ".Initialize 1: " + e.ToString());
            }
            return lastErrorCode;
        }

        /// <summary>
        /// Opens the token, lists its certificates and requires the configured signing certificate
        /// to be among them. Each failure sets needsConfiguration and throws, and the caller's
        /// catch turns that into lastErrorCode and errorDescription. needsConfiguration becomes
        /// false only when every step passes.
        /// </summary>
        private void initializeSigner()
        {
            // Inicializacia PKCS11 provideru
            this.signer = new DBulkSignerCorePkcs11();
            // Environment variables in the configured library path are expanded first, so a stored
            // path may contain placeholders such as %ProgramFiles%.
            this.lastErrorCode = this.signer.Initialize(
                ConfigReader.SignerProperties.Pkcs11ProviderName,
                Environment.ExpandEnvironmentVariables(ConfigReader.SignerProperties.Pkcs11ProviderLibPath),
                ConfigReader.SignerProperties.SlotId);

            if (this.lastErrorCode != 0)
            {
                this.needsConfiguration = true;
                throw new Exception(this.GetType().Name + ".initializeSigner 1: Can't initialize " +
                    typeof(DBulkSignerCorePkcs11).Name + ". libPath=" + 
                    ConfigReader.SignerProperties.Pkcs11ProviderLibPath + " slotId=" +
                    ConfigReader.SignerProperties.SlotId + " errCode=" + this.lastErrorCode +
                    " errMsg=" + this.signer.ErrorMessage);
            }

            // Test certifikatu na PKCS#11 tokene

            // Zoznam dostupnych certifikatov
            List<byte[]> certs;
            // The certificate list is read only to confirm that the configured certificate lives
            // on this slot.
            this.lastErrorCode = this.signer.GetCertificates(out certs);

            if (this.lastErrorCode != 0)
            {
                this.needsConfiguration = true;
                throw new Exception(this.GetType().Name + ".initializeSigner 2: Can't retrieve certificates from " +
                    typeof(DBulkSignerCorePkcs11).Name + ". libPath=" + 
                    ConfigReader.SignerProperties.Pkcs11ProviderLibPath + " slotId=" +
                    ConfigReader.SignerProperties.SlotId + " errCode=" + this.lastErrorCode + 
                    " errMsg=" + this.signer.ErrorMessage);
            }

            // An empty list leaves lastErrorCode at 0, so initialize reports kEXCEPTION for this
            // case.
            if (certs == null || certs.Count == 0)
            {
                this.needsConfiguration = true;
                throw new Exception(this.GetType().Name + ".initializeSigner 3: " +
                    typeof(DBulkSignerCorePkcs11).Name + " returns empty list of certificates. libPath=" +
                    ConfigReader.SignerProperties.Pkcs11ProviderLibPath + " slotId=" +
                    ConfigReader.SignerProperties.SlotId + " errCode=" + this.lastErrorCode +
                    " errMsg=" + this.signer.ErrorMessage);
            }

            // FT - mame nakonfigurovany certifikat. Ziskajme zoznam certifikatov z tokenu existujuci
            // na tomto tokene
            List<string> certsBase64 = certs.ConvertAll<string>(Convert.ToBase64String);

            // Overime, ci je nakonfigurovany certifikat na tokene
            if (!certsBase64.Contains(Convert.ToBase64String(ConfigReader.SignerProperties.SigningCertificate)))
            {
                // The comparison uses base64 of the full DER bytes, so the configured certificate
                // must match a token certificate byte for byte.
                this.needsConfiguration = true;
                throw new Exception(this.GetType().Name + ".initializeSigner 3: Can't find configured" +
                    " signing certificate. libPath=" + ConfigReader.SignerProperties.Pkcs11ProviderLibPath +
                    " slotId=" + ConfigReader.SignerProperties.SlotId + " errCode=" + this.lastErrorCode + 
                    " errMsg=" + this.signer.ErrorMessage);
            }

            // FT - vsetko OK
            this.needsConfiguration = false;
        }

        /// <summary>
        /// Nastavenie hodnôt parametra zahrnutia časového okamihu vzniku XAdES beldeBex.
        /// Priebeh spracovania detderminujú nasledujúce pravidlá:
        ///  1. Pre XAdES beldeBex v1.1, ak v konfigurácii je hodnota SigningTime = yes, použije sa bez ohľadu na hodnotu parametra includeSigningTime.
        ///  2. Pre XAdES beldeBex v1.1, ak v konfigurácii je hodnota SigningTime = no, potom sa spracovanie deteminuje hodnotou parametra includeSigningTime.
        ///  3. Pre ostatné verzie sa časový okamih použije vždy.
        /// </summary>
        /// <param name="includeSigningTime">Hodnota parametru</param>
        public void SetSigningTimeProcessing(bool includeSigningTime)
        {
            // Only stores the flag. Sign overwrites it with true and ClearObjects with false, so
            // call it after ClearObjects and before Sign11; for v2.0 the signing time is always
            // written regardless.
            this.includeSigningTime = includeSigningTime;
        }

        // prevadza podpisovane data do formatu podla pozadovaneho xml eploape
        //parametre: 
        //      certificate - zvoleny certifikat na podpisanie XML prostredia signature (v byte[] DER kodovany)
        //      digestAlgUri - uri digest algoritmu
        //      signaturePolicyIdentifier - identifikator zasad prijatelnosti a pren. id
        private void signData(byte[] certificate, string digestAlgUri, string signaturePolicyIdentifier)
        {
            // Runs the signing pipeline in order: input checks, plugin data collection, XAdES
            // assembly, then an Id uniqueness scan. Each later step runs only when the earlier
            // ones returned kNO_ERROR.
            long nRet = 0;
            // A fresh GUID per signing attempt, used only in the logSign text.
            this.requestId = Guid.NewGuid().ToString();
            // digestAlgUri is passed by reference so that an empty value is replaced with the
            // default digest of the chosen signature policy.
            nRet = testInputParamaters(certificate, signaturePolicyIdentifier, ref digestAlgUri);
            // lastErrorCode is also tested because the check helpers record their failure there.
            if (kNO_ERROR == nRet && lastErrorCode == 0)
            {
                // Re-derived from the parsed enum so CertDigest always carries the canonical URI,
                // even when the caller passed another spelling that Core.GetDigestAlg accepts.
                this.digestAlgUri = Core.GetDigestAlgUri(digestAlg);
                nRet = processData();
                if (kNO_ERROR == nRet)
                {
                    nRet = buildXades();
                }
                if (nRet == kNO_ERROR)
                {
                    // Scans the finished XML. It can set kIDS_NOT_UNIQUE after
                    // signedXmlWithEnvelope has already been assigned, so the XML stays readable
                    // while SignXX returns that code.
                    checkIds(signedXmlWithEnvelope);
                }
            }
        }

        /// <summary>
        /// Vytvorí XAdES-EPES podpis pre existujúce v IDBulkSigner.AddObject objekty (dataObjectValue, requestSignature).
        /// 
        /// Funkcia generovaný XML vo formáte svojho prostredia XAdES beldeBex v1.0
        /// </summary>
        /// <param name="signatureId">Identifikátor poľa XML prostredia signature (dataObjectValue)</param>
        /// <param name="digestAlgUri">URI hashovacieho algortimu, s ktorým sa kreuje podpis.
        /// Povolené algoritmy: 
        ///     sha-256 (http://www.w3.org/2001/04/xmlenc#sha256)
        ///     sha-384 (http://www.w3.org/2001/04/xmldsig-more#sha384)
        ///     sha-512 (http://www.w3.org/2001/04/xmlenc#sha512)
        /// </param>
        /// <param name="signaturePolicyIdentifier">URI politiky, s ktorou sa overia zdrojá určeného certifikátu a vytvorý podpis XML prostredia signature.
        ///     V prípade nedodrania dokáže nastaviť politiku dodaním prazdneho URI, funkcia ale vráti chybu.
        /// </param>
        /// <returns>
        /// Kód chyby, 0 pri úspešnom vykonaní operácie</returns>
        public int Sign(string signatureId, string digestAlgUri, string signaturePolicyIdentifier)
        {
            // Sign always produces v1.0 with SigningTime, ignoring any value set by
            // SetSigningTimeProcessing.
            this.lastErrorCode = 0;
            includeSigningTime = true;
            this.envelopeNS = EnvelopeNamespaces.EnvelopeNS10;
            // A failed initialize returns its own code here, without the configuration check
            // below.
            if (kNO_ERROR == this.initialize())
            {
                if (needsConfiguration == true)
                {
                    log(this.GetType().Name + ".Sign 1: SignerProperties are not configured.");
                    this.lastErrorCode = kSIGNER_NOT_CONFIGURED;
                    return this.lastErrorCode;
                }
                // v1.0 has no envelope attributes, so leftover values from an earlier Sign11 or
                // Sign20 are cleared and createEnvelope writes none.
                this.dataEnvelopeId = "";
                this.dataEnvelopeURI = "";
                this.dataEnvelopeDesc = "";
                this.signatureId = signatureId;
                this.signatureValue = "";
                this.signatureCreatedAt = DateTime.MinValue;
                // The certificate always comes from the stored configuration; the caller cannot
                // choose one per call.
                signData(ConfigReader.SignerProperties.SigningCertificate, digestAlgUri, signaturePolicyIdentifier);
            }
            return lastErrorCode;
        }
        /// <summary>
        /// Vytvorí XAdES-EPES podpis pre existujúce v IDSigner.AddObject objekty (dataObjectValue, requestSignature).
        /// 
        /// Funkcia generovaný BELDEBEX vo formáte svojho prostredia XAdES beldeBex v1.1
        /// </summary>
        /// <param name="signatureId">Identifikátor poľa XML prostredia signature (dataObjectValue)</param>
        /// <param name="digestAlgUri">URI hashovacieho algortimu, s ktorým sa kreuje podpis.
        /// Povolené algoritmy: 
        ///     sha-256 (http://www.w3.org/2001/04/xmlenc#sha256)
        ///     sha-384 (http://www.w3.org/2001/04/xmldsig-more#sha384)
        ///     sha-512 (http://www.w3.org/2001/04/xmlenc#sha512)
        /// </param>
        /// <param name="signaturePolicyIdentifier">URI politiky, s ktorou sa overia zdrojá určeného certifikátu a vytvorý podpis XML prostredia signature.
        ///     V prípade nedodrania dokáže nastaviť politiku dodaním prazdneho URI, funkcia ale vráti chybu.
        /// </param>
        /// <param name="dataEnvelopeId">Identifikátor celého XML prostredia</param>
        /// <param name="dataEnvelopeURI">Pole pre uloženie URI podpisovaného dokumentu</param>
        /// <param name="dataEnvelopeDescr">Textový popis podpisovaného dokumentu, ktorý môže obsahovať vysvetlenia alebo poznámky podpisujúceho</param>
        /// <returns>
        /// Kód chyby, 0 pri úspešnom vykonaní operácie</returns>
        public int Sign11(string signatureId, string digestAlgUri, string signaturePolicyIdentifier, string dataEnvelopeId, string dataEnvelopeURI, string dataEnvelopeDescr)
        {
            this.lastErrorCode = 0;
            // Unlike Sign, this does not touch includeSigningTime, so the value from
            // SetSigningTimeProcessing, ClearObjects or a previous Sign applies when the policy
            // leaves SigningTime optional.
            this.envelopeNS = EnvelopeNamespaces.EnvelopeNS11;
            if (kNO_ERROR == this.initialize())
            {
                if (needsConfiguration == true)
                {
                    log(this.GetType().Name + ".Sign11 1: SignerProperties are not configured.");
                    this.lastErrorCode = kSIGNER_NOT_CONFIGURED;
                    return this.lastErrorCode;
                }
                this.dataEnvelopeId = dataEnvelopeId;
                this.dataEnvelopeURI = dataEnvelopeURI;
                this.dataEnvelopeDesc = dataEnvelopeDescr;
                this.signatureId = signatureId;
                this.signatureValue = "";
                this.signatureCreatedAt = DateTime.MinValue;
                signData(ConfigReader.SignerProperties.SigningCertificate, digestAlgUri, signaturePolicyIdentifier);
            }
            return lastErrorCode;
        }
        /// <summary>
        /// Vytvorí XAdES-EPES podpis pre existujúce v IDSigner.AddObject objekty (dataObjectValue, requestSignature).
        /// 
        /// Funkcia generovaný BELDEBEX vo formáte svojho prostredia XAdES beldeBex v2.0
        /// </summary>
        /// <param name="signatureId">Identifikátor poľa XML prostredia signature (dataObjectValue)</param>
        /// <param name="digestAlgUri">URI hashovacieho algortimu, s ktorým sa kreuje podpis.
        /// Povolené algoritmy: 
        ///     sha-256 (http://www.w3.org/2001/04/xmlenc#sha256)
        ///     sha-384 (http://www.w3.org/2001/04/xmldsig-more#sha384)
        ///     sha-512 (http://www.w3.org/2001/04/xmlenc#sha512)
        /// </param>
        /// <param name="signaturePolicyIdentifier">URI politiky, s ktorou sa overia zdrojá určeného certifikátu a vytvorý podpis XML prostredia signature.
        ///     V prípade nedodrania dokáže nastaviť politiku dodaním prazdneho URI, funkcia ale vráti chybu.
        /// </param>
        /// <param name="dataEnvelopeId">Identifikátor celého XML prostredia</param>
        /// <param name="dataEnvelopeURI">Pole pre uloženie URI podpisovaného dokumentu</param>
        /// <param name="dataEnvelopeDescr">Textový popis podpisovaného dokumentu, ktorý môže obsahovať vysvetlenia alebo poznámky podpisujúceho</param>
        /// <returns>
        /// Kód chyby, 0 pri úspešnom vykonaní operácie</returns>
        public int Sign20(string signatureId, string digestAlgUri, string signaturePolicyIdentifier, string dataEnvelopeId, string dataEnvelopeURI, string dataEnvelopeDescr)
        {
            this.lastErrorCode = 0;
            // Same flow as Sign11 apart from the namespace. testInputParamaters always includes
            // the signing time for v2.0, and createSignedInfo omits the Type attribute on the
            // KeyInfo reference.
            this.envelopeNS = EnvelopeNamespaces.EnvelopeNS20;
            if (kNO_ERROR == this.initialize())
            {
                if (needsConfiguration == true)
                {
                    log(this.GetType().Name + ".Sign20 1: SignerProperties are not configured.");
                    this.lastErrorCode = kSIGNER_NOT_CONFIGURED;
                    return this.lastErrorCode;
                }
                this.dataEnvelopeId = dataEnvelopeId;
                this.dataEnvelopeURI = dataEnvelopeURI;
                this.dataEnvelopeDesc = dataEnvelopeDescr;
                this.signatureId = signatureId;
                this.signatureValue = "";
                this.signatureCreatedAt = DateTime.MinValue;
                signData(ConfigReader.SignerProperties.SigningCertificate, digestAlgUri, signaturePolicyIdentifier);
            }
            return lastErrorCode;
        }

        /// <summary>
        /// Uvoľní z komponentu všetky dodané objekty
        /// </summary>
        public void ClearObjects()
        {
            // Resets the objects and the per-signature results. The signer, certificate, envelope
            // namespace and nonce are kept, and includeSigningTime drops to false, so Sign11
            // afterwards omits SigningTime unless the policy or SetSigningTimeProcessing asks for
            // it.
            objectIds.Clear();
            objects.Clear();
            this.signatureId = "";
            this.digestAlgUri = "";
            this.signatureAlgUri = "";
            this.signedXmlWithEnvelope = "";
            //EnvelopeAttributes
            this.dataEnvelopeURI = "";
            this.dataEnvelopeId = "";
            this.dataEnvelopeDesc = "";
            includeSigningTime = false;
            signingTime = false;
            this.signingTimeUtc = DateTime.MinValue;
            this.signedXmlWithEnvelopeAndTimeStamp = "";
            this.tokenInfo = null;
        }

        /// <summary>
        /// Uloží objekt do zoznamu objektov na podpis noduly XML prostredia signature
        /// </summary>
        /// <param name="obj">Podpisovaný objekt</param>
        /// <returns>0 ak objekt nebol doteraz dodaný v zozname objektov</returns>
        public int AddObject(Object obj)
        {
            // Accepts an object only if some loaded plugin handles its exact runtime type. The
            // object id is taken from that plugin and must not repeat any id already added.
            bool bType = false;
            String sID = "";
            if (obj == null)
            {
                this.log(this.GetType().Name + ".AddObject 10: Null object.");
                this.lastErrorCode = kADD_OBJECT_NULL_OBJECT;
                return this.lastErrorCode;
            }
            foreach (PluginHost ph in plugins)
            {
                // Matching uses Type.ToString, the full type name, so an instance of a subclass of
                // a plugin's type is not matched.
                if (ph.TypeName == obj.GetType().ToString())
                {
                    bType = true;
                    sID = ph.GetObjectId(obj);
                    foreach (Object o in objectIds)
                    {
                        // The duplicate test ignores case: after adding an object with id Obj1,
                        // another with id obj1 returns kADD_OBJECT_DUPLICATE_OBJECTID.
                        if (((String)o).ToLower() == (sID).ToLower())
                        {
                            log(this.GetType().Name + ".AddObject 1: Duplicated objectId: " + ph.GetObjectId(obj));
                            this.lastErrorCode = kADD_OBJECT_DUPLICATE_OBJECTID;
                            return this.lastErrorCode;
                        }
                    }
                }
            }
            // Both lists are appended together so their indices stay aligned.
            if (bType)
            {
                this.objectIds.Add(sID);
                objects.Add(obj);
                return kNO_ERROR;
            }
            this.log(this.GetType().Name + ".AddObject 10: Unknown object type: " + obj.GetType().ToString());
            this.lastErrorCode = kADD_OBJECT_UNKNOWN_OBJECT;
            return this.lastErrorCode;
        }

        /// <summary>
        /// Vráti popis chybového kódu
        /// </summary>
        /// <param name="n">Chybový kód</param>
        /// <returns>Textový popis chyby</returns>
        public string GetErrorMessage(Int64 n)
        {
            // Looks up any code, including ones from the signer and the 2xx codes of
            // CreateXAdESBeldebexT. A code with no entry in the resource yields an empty string.
            if (this.isInitialized == false)
            {
                return "Inicializácia neprebehla, popis chyby je uvedený v event logu.";
            }
            XmlNode errorNode = errorMessagesDoc.SelectSingleNode("/Errors/Error[@code='" + n + "']");
            if (errorNode != null)
            {
                return errorNode.Attributes.GetNamedItem("description").Value;
            }
            return "";
        }
        /// <summary>
        /// Vráti popis poslednej chyby
        /// </summary>
        /// <returns>Textový popis chyby</returns>
        public string GetLastErrorMessage()
        {
            if (this.isInitialized == false)
            {
                return "Inicializácia neprebehla, popis chyby je uvedený v event logu.";
            }
            // Same lookup as GetErrorMessage but for lastErrorCode. CreateXAdESBeldebexT returns
            // its codes without storing them, so they do not show up here.
            XmlNode errorNode = errorMessagesDoc.SelectSingleNode("/Errors/Error[@code='" + lastErrorCode + "']");
            if (errorNode != null)
            {
                return errorNode.Attributes.GetNamedItem("description").Value;
            }
            return "";
        }

        /// <summary>
        /// Vráti detailný popis poslednej chyby.
        /// </summary>
        /// <returns>Reťazec s popisom posledenj vráteno chyby</returns>
        public string GetErrorDescription()
        {
            // Detail text from log: usually the failing step's name, a step number and the values
            // involved, or a full exception text.
            return errorDescription;
        }

        /// <summary>
        /// Vráti výkonný XML vo formáte svojho prostredia XAdES-EPES
        /// </summary>
        public string GetSignedXmlWithEnvelope()
        {
            return signedXmlWithEnvelope;
        }

        /// <summary>
        /// Vráti čas vzniku XAdES beldeBex v UTC formáte.
        /// </summary>
        public System.DateTime GetSigningTimeUtc()
        {
            try
            {
                // ToUniversalTime treats the stored local time as local. It stays
                // DateTime.MinValue when no signing time was captured since construction or
                // ClearObjects.
                return this.signingTimeUtc.ToUniversalTime();
            }
            catch
            {
                return System.DateTime.MinValue;
            }
        }

        /// <summary>
        /// Vráti subjekt certifikátu podpisovateľa.
        /// </summary>
        public string GetSignerIdentification()
        {
            try
            {
                // The certificate is null before the first SignXX reaches loadCertificate; the
                // catch then returns an empty string.
                return this.certificate.Subject;
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Otvorí konfiguračný dialóg pre výber a uloženie nastavení PKCS#11 tokenov a certifikátu.
        /// 
        /// Funkciu je vhodné volať pri zmene konfigurácie aplikácie.
        /// </summary>
        public void Configure()
        {
            try
            {
                // Shows the token and certificate selection dialog and, on OK, replaces the stored
                // signer configuration. Any exception is recorded in lastErrorCode and
                // errorDescription rather than thrown.
                frmEnumCerts dlg = new frmEnumCerts(null);
                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    ConfigReader.SignerProperties = new SignerProperties();
                    ConfigReader.SignerProperties.Pkcs11ProviderName = dlg.ProviderName;
                    ConfigReader.SignerProperties.Pkcs11ProviderLibPath = dlg.ProviderLib;
                    ConfigReader.SignerProperties.SlotId = dlg.SlotId;
                    ConfigReader.SignerProperties.SigningCertificate = dlg.SelectedCertificate;
                    // Settings are saved before initializeSigner checks them, so a choice that
                    // later fails the token check still stays stored, and needsConfiguration
                    // remains true.
                    ConfigReader.StoreSigProperties();
                    initializeSigner();
                }
            }
            catch (Exception e)
            {
                if (lastErrorCode == 0) { lastErrorCode = kEXCEPTION; }
                log(this.GetType().Name + ".Configure 1: " + e.ToString());
            }
        }

        /// <summary>
        /// Vytvorí TimeStampRequest (TSP) založený na RFC 3161, s ktorým smerujeme požiadavku na časovú pečiatku na konkrétny Time Stamp server
        /// </summary>
        /// <param name="reqPolicy">Vyžadovaná politika TSA</param>
        /// <param name="digestAlgUri">URI hash algoritmu, na ktorého základe je request vytvorený</param>
        /// <returns>TimeStampRequest.
        /// V prípade chyby vráti null</returns>
        public byte[] GetSignatureTimeStampRequest(string reqPolicy, string digestAlgUri)
        {
            try
            {
                // Nonce -1 disables the nonce check in CreateXAdESBeldebexT. A certificate chain
                // is requested, and no extensions are sent.
                return this.getSignatureTimeStampRequest(reqPolicy, digestAlgUri, -1, true, null);
            }
            catch (Exception exc)
            {
                log(this.GetType().Name + ".GetSignatureTimeStampRequest 1: " + exc.ToString());
                return null;
            }
        }

        /// <summary>
        /// Vytvorí TimeStampRequest (TSP) založený na RFC 3161, s ktorým smerujeme požiadavku na časovú pečiatku na konkrétny Time Stamp server
        /// </summary>
        /// <param name="reqPolicy">Vyžadovaná politika TSA</param>
        /// <param name="digestAlgUri">URI hash algoritmu, na ktorého základe je request vytvorený</param>
        /// <param name="nonce">Nonce</param>
        /// <param name="certReq">Parameter pri zasielaní požiadavky TSA na časovú pečiatku, ktorý určuje, či pre XAdES BELDEBEX komponent v odpovedi má po vytvorení časovej pečiatky TSA zaslať k nej aj reťazec certifikačných autorít</param>
        /// <param name="extensions">String s dodatočnými informáciami, ktoré sa zasielajú TSA</param>
        /// <returns>TimeStampRequest.
        /// V prípade chyby vráti null</returns>
        public byte[] GetSignatureTimeStampRequest(string reqPolicy, string digestAlgUri, long nonce, bool certReq, string extensions)
        {
            try
            {
                return this.getSignatureTimeStampRequest(reqPolicy, digestAlgUri, nonce, certReq, extensions);
            }
            catch (Exception exc)
            {
                log(this.GetType().Name + ".GetSignatureTimeStampRequest 3: " + exc.ToString());
                return null;
            }
        }

        /// <summary>
        /// Vytvorí TimeStampRequest (TSP) založený na RFC 3161, s ktorým smerujeme požiadavku na časovú pečiatku na konkrétny Time Stamp server
        /// </summary>
        /// <param name="reqPolicy">Vyžadovaná politika TSA</param>
        /// <param name="digestAlgUri">URI hash algoritmu, na ktorého základe je request vytvorený</param>
        /// <param name="nonce">Nonce</param>
        /// <param name="certReq">Parameter pri zasielaní požiadavky TSA na časovú pečiatku, ktorý určuje, či pre XAdES BELDEBEX komponent v odpovedi má po vytvorení časovej pečiatky TSA zaslať k nej aj reťazec certifikačných autorít</param>
        /// <param name="extensions">Objekt s rozširujúcimi informáciami, ktoré sa zasielajú TSA</param>
        /// <returns>TimeStampRequest.
        /// V prípade chyby vráti null</returns>
        public byte[] GetSignatureTimeStampRequest(string reqPolicy, string digestAlgUri, long nonce, bool certReq, Extension[] extensions)
        {
            try
            {
                // Serializes the extensions into the XML string form the string overload accepts.
                // Critical is written through bool.ToString, giving True or False, and ExtnValue
                // as base64.
                string extensionsStr = null;
                if (extensions != null)
                {
                    extensionsStr = "<Extensions xmlns=\"" + Tsp.Ext10Ns + "\">";

                    foreach (Extension ext in extensions)
                    {
                        extensionsStr += "<Extension>";
                        extensionsStr += "<ExtnID>" + ext.ExtnID + "</ExtnID>";
                        extensionsStr += "<Critical>" + ext.Critical + "</Critical>";
                        extensionsStr += "<ExtnValue>" + Convert.ToBase64String(ext.ExtnValue) + "</ExtnValue>";
                        extensionsStr += "</Extension>";
                    }

                    extensionsStr += "</Extensions>";
                }

                return this.getSignatureTimeStampRequest(reqPolicy, digestAlgUri, nonce, certReq, extensionsStr);
            }
            catch (Exception exc)
            {
                log(this.GetType().Name + ".GetSignatureTimeStampRequest 2: " + exc.ToString());
                return null;
            }
        }

        /// <summary>
        /// A request is possible only after a successful sign; the hashed bytes are the same
        /// canonical SignatureValue that createXAdESBeldebexT later checks.
        /// </summary>
        private byte[] getSignatureTimeStampRequest(string reqPolicy, string digestAlgUri, long nonce, bool certReq, string extensions)
        {
            // A request is possible only after a successful SignXX, because the message imprint is
            // taken from the SignatureValue of signedXmlWithEnvelope.
            if (string.IsNullOrWhiteSpace(this.signedXmlWithEnvelope))
            {
                log(this.GetType().Name + ".getSignatureTimeStampRequest 1: Unable to create TS request before succesfully SignXX operation.");
                return null;
            }

            // Selects the active TSA policy in ConfigReader; DefaultTimeStampDigestAlg and
            // MessageImprintAlgorithmConstraints below read from it, so this call must come first.
            if (!ConfigReader.SetTsaPolicy(reqPolicy))
            {
                log(this.GetType().Name + ".getSignatureTimeStampRequest 2: Cannot find valid TSA policy for reqPolicy: " + (string.IsNullOrWhiteSpace(reqPolicy) ? "<empty>" : reqPolicy));
                return null;
            }
            if (string.IsNullOrWhiteSpace(digestAlgUri))
            {
                digestAlgUri = ConfigReader.TsaPolicy.DefaultTimeStampDigestAlg;
            }
            // Stored before creating the request so CreateXAdESBeldebexT can compare it with the
            // response. It is set to -1 again when creation fails.
            this.nonce = nonce;

            Core.DigestAlgs digestAlgs;
            // Accepts short names and URIs regardless of case: SHA-256 becomes sha-256 and maps to
            // SHA256, while sha224 falls to the default branch and the method returns null.
            switch (digestAlgUri.ToLower())
            {
                case "sha1":
                case "sha-1":
                case "sha":
                case kSHA1Uri:
                    digestAlgs = Core.DigestAlgs.SHA1;
                    break;
                case "sha256":
                case "sha-256":
                case kSHA256Uri:
                    digestAlgs = Core.DigestAlgs.SHA256;
                    break;
                case "sha384":
                case "sha-384":
                case kSHA384Uri:
                    digestAlgs = Core.DigestAlgs.SHA384;
                    break;
                case "sha512":
                case "sha-512":
                case kSHA512Uri:
                    digestAlgs = Core.DigestAlgs.SHA512;
                    break;
                default:
                    log(this.GetType().Name + ".getSignatureTimeStampRequest 3: Unknown digestAlgUri: " + digestAlgUri);
                    return null;
            }
            // The chosen algorithm, in its canonical URI form, must be allowed by the TSA policy
            // selected above.
            if (!ConfigReader.TsaPolicy.MessageImprintAlgorithmConstraints.Contains(Core.GetDigestAlgUri(digestAlgs)))
            {
                log(this.GetType().Name + ".getSignatureTimeStampRequest 3: Specified parameter does not meet with the TSA policy requirements: " + Core.GetDigestAlgUri(digestAlgs));
                return null;
            }

            string err;
            // The hashed data is the inclusive canonical form of ds:SignatureValue in context;
            // addSignatureTimestamp rebuilds exactly these bytes to check the response. Any byte
            // order mark is stripped from the extensions string before it is passed on.
            byte[] req = Tsp.CreateTimeStampRequest(getSignatureTimeStampOctetStream(), reqPolicy, digestAlgs, nonce, certReq, extensions == null ? null : Tools.RemoveBOM(extensions), out err);
            if (req == null)
            {
                log(this.GetType().Name + ".getSignatureTimeStampRequest 2: " + err);
                this.nonce = -1;
            }

            return req;
        }

        /// <summary>
        /// Vytvorí XAdES-EPES T podpis na základe dát dodaných v TimeStampResponse (TSP), odpovedi na dotaz zaslaný v metóde GetSignatureTimeStampRequest
        /// </summary>
        /// <param name="tsResponse">TimeStamp odpoveď prijatá na dotaz zaslaný v metóde GetSignatureTimeStampRequest</param>
        /// <param name="tsCert">TSA certifikát</param>
        /// <returns>0 - v prípade OK, + kód chyby v prípade chyby</returns>
        public int CreateXAdESBeldebexT(byte[] tsResponse, byte[] tsCert)
        {
            return this.createXAdESBeldebexT(tsResponse, tsCert);
        }

        /// <summary>
        /// Returns its own codes, separate from the k constants and not stored in lastErrorCode:
        /// 201 empty response, 202 no EPES signature yet, 203 nonce mismatch, 204 token could not
        /// be processed or an exception, 205 signing time not earlier than the time stamp.
        /// </summary>
        private int createXAdESBeldebexT(byte[] tsResponse, byte[] tsCert)
        {
            try
            {
                // Inicializacia
                this.signedXmlWithEnvelopeAndTimeStamp = "";
                this.tokenInfo = null;

                // Kontrola vstupu
                if (tsResponse == null || tsResponse.Length == 0)
                {
                    log("XadesSig.CreateXAdESBeldebexT 1: tsResponse is null or empty");
                    return 201;
                }

                if (this.signedXmlWithEnvelope == "")
                {
                    log("XadesSig.CreateXAdESBeldebexT 2: EPES signature was not sucessfully signed.");
                    return 202;
                }
                
                // Pridaj timestamp do XmlSignature
                if (this.addSignatureTimestamp(tsResponse, tsCert))
                {
                    // Example: a request sent with nonce 12345 and a response carrying 12346
                    // returns 203. After the short overload the stored nonce is -1 and the check
                    // is skipped.
                    if (this.nonce > 0 && this.tokenInfo.Nonce != this.nonce)
                    {
                        log("XadesSig.CreateXAdESBeldebexT 3: nonce from tsRequest is not match with nonce from tsResponse.");
                        this.signedXmlWithEnvelopeAndTimeStamp = "";
                        this.tokenInfo = null;
                        return 203;
                    }
                    // For v1.0 and v1.1 the declared signing time must be strictly earlier than
                    // the TSA time; equal times also give 205. v2.0 skips this comparison.
                    if (this.envelopeNS == "http://www.lorbenia.sk/ep/signature_formats/xades_beldebex/v1.0" ||
                        this.envelopeNS == "http://www.lorbenia.sk/ep/signature_formats/xades_beldebex/v1.1" )
                    {
                        if (this.signingTimeUtc.ToUniversalTime() >= this.tokenInfo.TsTime)
                        {
                            log("XadesSig.CreateXAdESBeldebexT 5: Deklarovaný čas vytvorenia elektronického podpisu nie je menší ako čas z časovej pečiatky.");
                            this.signedXmlWithEnvelopeAndTimeStamp = "";
                            this.tokenInfo = null;
                            return 205;
                        }
                    }
                    return kNO_ERROR;
                }
                else
                {
                    // addSignatureTimestamp already logged the reason into errorDescription; here
                    // it only clears the outputs.
                    signedXmlWithEnvelopeAndTimeStamp = "";
                    this.tokenInfo = null;
                    return 204;
                }
            }
            catch (Exception exc)
            {
                log("XadesSig.CreateXAdESBeldebexT 10: " + exc.ToString());
                return 204;
            }
        }

        /// <summary>
        /// Vráti XAdES-EPES T podpis
        /// </summary>
        public string GetSignedXmlWithEnvelopeAndTimeStamp()
        {
            return this.signedXmlWithEnvelopeAndTimeStamp;
        }

        /// <summary>
        /// Vratí podpísaný TimeStamp response CMS SignedData.
        /// </summary>
        /// <returns>TimeStamp response CMS SignedData, alebo null kedže TS response sa nepodarilo spracovať.</returns>
        public byte[] GetSignatureTimeStampToken()
        {
            // Null until CreateXAdESBeldebexT accepts a response, and after any failed attempt.
            if (this.tokenInfo == null) return null;
            return this.tokenInfo.TsToken;
        }

        /// <summary>
        /// Vratí podpísaný TimeStamp token v base64 reprezentácii.
        /// </summary>
        /// <returns>TimeStamp token, alebo prázdny reťazec kedže TS response sa nepodarilo spracovať.</returns>
        public string GetSignatureTimeStampTokenBase64()
        {
            if (this.tokenInfo == null) return "";
            return Convert.ToBase64String(this.tokenInfo.TsToken);
        }

        /// <summary>
        /// Vráti TSA certifikát v base64 reprezentácií
        /// </summary>
        public string GetSignatureTimeStampCert()
        {
            // An empty string covers a missing token as well as a token without a TSA certificate.
            if (this.tokenInfo == null || this.tokenInfo.TsCertificate == null || this.tokenInfo.TsCertificate.Length == 0) return "";
            return Convert.ToBase64String(this.tokenInfo.TsCertificate);
        }

        /// <summary>
        /// Vratí čas z časovej pečiatky TSA v UTC.
        /// </summary>
        /// <returns>Časová pečianka v UTC, alebo DateTime.MinValue kedže TS response sa nepodarilo spracovať.</returns>
        public System.DateTime GetSignatureTimeStampTimeUtc()
        {
            if (this.tokenInfo == null) return DateTime.MinValue;
            return this.tokenInfo.TsTime;
        }

        /// <summary>
        /// Vratí claim TSA
        /// </summary>
        /// <returns>Identifikácia TSA, alebo prázdny reťazec kedže TS response sa nepodarilo spracovať.</returns>
        public string GetTSAIdentification()
        {
            if (this.tokenInfo == null) return "";
            return this.tokenInfo.TsaIdentification;
        }
        /// <summary>
        /// Builds a multi-line summary for log: the outcome, request GUID and, when available,
        /// signature value, creation time, policy identifier and signer certificate issuer, decimal
        /// serial number and subject.
        /// </summary>
        private void logSign()
        {
            string message = System.Environment.NewLine;
            if (lastErrorCode == kNO_ERROR)
            {
                message = "Result: sign document OK" + System.Environment.NewLine;
            }
            else
            {
                message = "Result: sign document ERROR" + System.Environment.NewLine;
            }
            message += "RequestId: " + requestId + System.Environment.NewLine;
            
            if (signatureValue.CompareTo("") != 0)
            {
                message += "Signature value: " + signatureValue + System.Environment.NewLine;
            }
            
            if (signatureCreatedAt != DateTime.MinValue)
            {
                message += "Signature created at: " + signatureCreatedAt.ToString() + System.Environment.NewLine;
            }
            
            message += "Signature policy: " + ConfigReader.SPIdentifier + System.Environment.NewLine;

            if (certificate != null)
            {
                message += "Certificate issuer: " + certificate.Issuer + System.Environment.NewLine +
                    "Certificate serial number: " + Core.GetSerialNumberDec(certificate.GetRawCertData()) + System.Environment.NewLine +
                    "Certificate subject: " + certificate.Subject;
            }
            
            log(message);
        }
        /// <summary>
        /// A whitespace-only string counts as empty here, unlike string.IsNullOrEmpty, which the
        /// default digest lookup in testInputParamaters uses.
        /// </summary>
        private bool isStringNullOrEmpty(string str)
        {
            if (str == null)
            {
                return true;
            }
            if (str.Trim().Length == 0)
            {
                return true;
            }
            return false;
        }
        private bool isArrayNullOrEmpty(Array arr)
        {
            if (arr == null)
            {
                return true;
            }
            if (arr.Length == 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only keeps the latest message for GetErrorDescription; nothing else is written anywhere.
        /// </summary>
        private void log(string message)
        {
            this.errorDescription = message;
        }
        /// <summary>
        /// Checks run in a fixed order and the first failure returns its code and logs its step
        /// number. Besides checking, it selects the signature policy in ConfigReader, fills
        /// digestAlg, signingTime, signingTimeUtc and certificate, and builds idsHT, which
        /// buildXades and the fragment builders need.
        /// </summary>
        private long testInputParamaters(byte[] cert, string signaturePolicyIdentifier, ref string digestAlgUri)
        {
            lastErrorCode = 0;

            // Kontrola signature policy
            if (isStringNullOrEmpty(signaturePolicyIdentifier))
            {
                this.lastErrorCode = kINVALID_SIGNATURE_POLICY;
                this.log(this.GetType().Name + ".testInputParameters 9.5: - incorrect input parameter: signaturePolicyIdentifier");
                return this.lastErrorCode;
            }
            // Makes the given policy the active one in ConfigReader; every SP* value and
            // constraint check further down reads that active policy.
            if (!ConfigReader.SetSignaturePolicy(signaturePolicyIdentifier))
            {
                this.lastErrorCode = kINVALID_SIGNATURE_POLICY;
                this.log(this.GetType().Name + ".testInputParameters 9.6: - ConfigReader.SetSignaturePolicy()=false, signaturePolicyIdentifier: " + signaturePolicyIdentifier);
                return this.lastErrorCode;
            }
            // ak nie je predany algoritmus, berie sa default pre danu signature policy
            if (string.IsNullOrEmpty(digestAlgUri))
            {
                digestAlgUri = ConfigReader.SPDefaultDigestAlg;
                if (string.IsNullOrEmpty(digestAlgUri))
                {
                    this.lastErrorCode = kNO_DIGEST_ALG_AVAIALBLE;
                    this.log(this.GetType().Name + ".testInputParameters 9.8: - DefaultDigestAlg is not defined");
                    return this.lastErrorCode;
                }
            }

            // Kontrola format-u XAdES BELDEBEX
            if (this.envelopeNS == "http://www.lorbenia.sk/ep/signature_formats/xades_beldebex/v1.1" &&
                ConfigReader.SPSigningTime == true)
            {
                this.signingTime = true;
            }
            else if (this.envelopeNS == "http://www.lorbenia.sk/ep/signature_formats/xades_beldebex/v1.1" &&
                ConfigReader.SPSigningTime == false)
            {
                this.signingTime = this.includeSigningTime;
            }
            else
            {
                this.signingTime = true;
            }

            // Kontrola zaciatku platnosti zasad prijatelnosti
            if (this.signingTime == true)
            {
                // Captured only when the time will be written. Otherwise the field keeps its
                // earlier value, DateTime.MinValue after ClearObjects.
                this.signingTimeUtc = System.DateTime.Now;
            }
            System.DateTime now = System.DateTime.Now;
            // Both bounds are inclusive: a time exactly equal to SPNotBefore or SPNotAfter passes.
            if (now > ConfigReader.SPNotAfter ||
                now < ConfigReader.SPNotBefore)
            {
                this.lastErrorCode = kINVALID_SIGNATURE_POLICY;
                this.log(this.GetType().Name + ".testInputParameters 9.7: - policy is not valid for current DateTime: " + now.ToString() +
                    "\nConfigReader.SPNotAfter: " + ConfigReader.SPNotAfter.ToString() +
                    "\nConfigReader.SPNotBefore: " + ConfigReader.SPNotBefore.ToString());
                return this.lastErrorCode;
            }

            // Kontrola certifikatu
            if (isArrayNullOrEmpty(cert))
            {
                lastErrorCode = kINVALID_CERTIFICATE_FORMAT;
                this.log(this.GetType().Name + ".testInputParameters 9: - incorrect input parameter: Certificate");
                return lastErrorCode;
            }
            // Both helpers set lastErrorCode themselves, which is what gets returned here.
            if (loadCertificate(cert) != 0)
            {
                return lastErrorCode;
            }
            if (testCertificate() != 0)
            {
                return lastErrorCode;
            }

            // Kontrola zoznamu objektov

            // Zoznam objektov zakladnej manipulacie signature
            if (this.objects == null)
            {
                this.log(this.GetType().Name + ".testInputParameters 110: nothing to sign.");
                lastErrorCode = kOBJECTS_EMPTY;
                return lastErrorCode;
            }
            if (objects.Count == 0)
            {
                this.log(this.GetType().Name + ".testInputParameters 10: nothing to sign.");
                lastErrorCode = kOBJECTS_EMPTY;
                return lastErrorCode;
            }
            // ID podpisovaneho elementu v XML
            if (isStringNullOrEmpty(signatureId))
            {
                this.log(this.GetType().Name + ".testInputParameters 11: signatureId cannot be empty.");
                lastErrorCode = kSIGNATURE_ID_EMPTY;
                return lastErrorCode;
            }
            // Accepts NCName-like Ids without colons: _sig1 and S.1-a pass, while 1sig, sig:1 and
            // any id containing a space fail with kSIGNATURE_ID_INVALID.
            Regex regNCName = new Regex(@"^([a-zA-Z_][a-zA-Z0-9.\-_]*)$");
            if (!regNCName.IsMatch(signatureId))
            {
                this.log(this.GetType().Name + ".testInputParameters 12: signatureId=" + signatureId + " has some invalid characters. Allowed regex characters are ^([a-zA-Z_][a-zA-Z0-9.\\-_]*)$");
                lastErrorCode = kSIGNATURE_ID_INVALID;
                return lastErrorCode;
            }
            // The signature Id must differ, ignoring case, from every object id, because both
            // become Id attributes in the same document.
            foreach (Object o in objectIds)
            {
                if (((String)o).ToLower() == this.signatureId.ToLower())
                {
                    this.log(this.GetType().Name + ".testInputParameters 13: signatureId is not unique for objectId's. signatureId: " + signatureId);
                    lastErrorCode = kNOT_UNIQUE_ID;
                    return lastErrorCode;
                }
            }
            // Kontrola digest algoritmu
            if (isStringNullOrEmpty(digestAlgUri))
            {
                this.log(this.GetType().Name + ".testInputParameters 14: Null digestAlgUri: " + digestAlgUri);
                lastErrorCode = kINVALID_DIGEST_ALG;
                return lastErrorCode;
            }
            // Parses the URI into the digestAlg field used by every digest and by the signature
            // method below.
            if (!Core.GetDigestAlg(digestAlgUri, out digestAlg))
            {
                this.log(this.GetType().Name + ".testInputParameters 15: Unknown digestAlgUri: " + digestAlgUri);
                lastErrorCode = kINVALID_DIGEST_ALG;
                return lastErrorCode;
            }
            string digestAlgUriNormalized = Core.GetDigestAlgUri(digestAlg);
            if (!ConfigReader.CheckAlgorithmConstraints(digestAlgUriNormalized))
            {
                this.log(this.GetType().Name + ".testInputParameters 16: Invalid digest algorithm (" + digestAlgUriNormalized + ") for specified signature policy.");
                lastErrorCode = kINVALID_SIGN_POLICY_ALG;
                return lastErrorCode;
            }
            // The signature algorithm derived from the digest and the key length read from the
            // certificate must both satisfy the active policy.
            string signatureAlgUri = Core.GetSignatureAlgUri(digestAlg);
            int bits = Core.GetAlgorithmKeyLength(cert);
            if (!ConfigReader.CheckAlgorithmConstraints(signatureAlgUri, bits))
            {
                this.log(this.GetType().Name + ".testInputParameters 17: Invalid signature algorithm (" + signatureAlgUri + ") or key length (" + bits + ") for specified signature policy.");
                lastErrorCode = kINVALID_SIGN_POLICY_KEY;
                return lastErrorCode;
            }
            // ID datoveho envelope - pre neleho technologicke export XML containery sa nepostuzuje
            if (this.envelopeNS != "http://www.lorbenia.sk/ep/signature_formats/xades_beldebex/v1.0"
                && !isStringNullOrEmpty(dataEnvelopeId))
            {
                if (!regNCName.IsMatch(dataEnvelopeId))
                {
                    this.log(this.GetType().Name + ".testInputParameters 18: envelopeId=" + dataEnvelopeId + " has some invalid characters. Allowed regex characters are ^([a-zA-Z_][a-zA-Z0-9.\\-_]*)$");
                    lastErrorCode = kENVELOPE_ID_INVALID;
                    return lastErrorCode;
                }
                foreach (Object o in objectIds)
                {
                    if (((String)o).ToLower() == dataEnvelopeId.ToLower() ||
                        (dataEnvelopeId.ToLower() == signatureId.ToLower()))
                    {
                        this.log(this.GetType().Name + ".testInputParameters 19: envelopeId is not unique for objectId's. envelopeId: " + dataEnvelopeId);
                        lastErrorCode = kNOT_UNIQUE_ENVELOPE_ID;
                        return lastErrorCode;
                    }
                }
            }

            // URI datoveho envelope - pre neleho technologicke export XML containery sa nepostuzuje
            if (this.envelopeNS != "http://www.lorbenia.sk/ep/signature_formats/xades_beldebex/v1.0"
                && !isStringNullOrEmpty(dataEnvelopeURI)
                && !uriValidation(dataEnvelopeURI))
            {
                this.log(this.GetType().Name + ".testInputParameters 20: envelopeUri is not correct Uri. envelopeUri: " + dataEnvelopeURI);
                lastErrorCode = kENVELOPE_URI_NOT_CORRECT;
                return lastErrorCode;
            }

            // Identifikatori
            idsHT = new Hashtable();
            idsHT.Add("SignatureId", signatureId);
            idsHT.Add("SignatureValue", signatureId + "SignatureValue");
            idsHT.Add("KeyInfo", signatureId + "KeyInfo");
            idsHT.Add("ReferenceKeyInfo", "Reference" + signatureId + "KeyInfo");
            idsHT.Add("SignedProperties", signatureId + "SignedProperties");
            idsHT.Add("ReferenceSignedProperties", "Reference" + signatureId + "SignedProperties");
            idsHT.Add("SignatureProperties", signatureId + "SignatureProperties");
            idsHT.Add("ReferenceSignatureProperties", "Reference" + signatureId + "SignatureProperties");

            // ContainsValue compares case-sensitively, so an object id equal to a derived Id, such
            // as S1KeyInfo for signature S1, is rejected with kADD_OBJECT_DUPLICATE_OBJECTID. An
            // object id reaching a later SignXX after ClearObjects was skipped is rejected too.
            foreach (String id in objectIds)
            {
                if (!idsHT.ContainsValue(id))
                {
                    idsHT.Add(id, id);
                }
                else
                {
                    this.log(this.GetType().Name + ".testInputParameters 21: Ambiguous objectId: " + id);
                    lastErrorCode = kADD_OBJECT_DUPLICATE_OBJECTID;
                    return lastErrorCode;
                }
            }
            // The envelope Id, when present, is entered last so it is tested against all derived
            // and object Ids.
            if (!isStringNullOrEmpty(dataEnvelopeId)
                                    && this.envelopeNS != "http://www.lorbenia.sk/ep/signature_formats/xades_beldebex/v1.0")
            {
                if (!idsHT.ContainsValue(dataEnvelopeId))
                {
                    idsHT.Add("EnvelopeId", dataEnvelopeId);
                }
                else
                {
                    this.log(this.GetType().Name + ".testInputParameters 22: envelopeId is not unique. envelopeId: " + dataEnvelopeId);
                    lastErrorCode = kNOT_UNIQUE_ENVELOPE_ID;
                    return lastErrorCode;
                }
            }

            return lastErrorCode;
        }

        /// <summary>
        /// Walks the finished XML and records every Id attribute on elements in the envelope, ds or
        /// XAdES namespaces. A repeat sets kIDS_NOT_UNIQUE and logs the value; the scan continues,
        /// and Ids on elements in other namespaces are not checked.
        /// </summary>
        private void checkIds(string signature)
        {
            Hashtable h = new Hashtable();
            XmlTextReader xmlReader = new XmlTextReader(new StringReader(signature));
            while (xmlReader.Read())
            {
                if (xmlReader.NodeType == XmlNodeType.Element)
                {
                    if (xmlReader.NamespaceURI == this.envelopeNS ||
                        xmlReader.NamespaceURI == this.dsNS ||
                        xmlReader.NamespaceURI == this.xadesNS)
                    {
                        string s = xmlReader.GetAttribute("Id");
                        if (s != null)
                        {
                            if (h.ContainsKey(s))
                            {
                                lastErrorCode = kIDS_NOT_UNIQUE;
                                this.log(this.GetType().Name + ".checkIds: not all ids are unique: " + s);
                            }
                            else
                            {
                                h.Add(s, s);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The Uri constructor used here accepts only absolute URIs; any UriFormatException means
        /// invalid, while other exception types are not caught.
        /// </summary>
        private bool uriValidation(string sourceURI)
        {
            try
            {
                Uri tmpUri = new Uri(sourceURI);
                return true;
            }
            catch (UriFormatException)
            {
                return false;
            }
        }

        //nacitanie certifikatu z binarnych dat do komponentu
        private long loadCertificate(byte[] cert)
        {
            // On a parse failure lastErrorCode becomes kLOAD_CERTIFICATE_ERROR and the exception
            // text goes to errorDescription.
            lastErrorCode = 0;
            try
            {
                certificate = new X509Certificate(cert);
            }
            catch (Exception exc)
            {
                lastErrorCode = kLOAD_CERTIFICATE_ERROR;
                log("DSignerSvrXML.loadCertificate 1: " + exc.ToString());
            }

            return lastErrorCode;
        }

        //test platností certifikatu
        private long testCertificate()
        {
            // Compares the certificate validity period with local DateTime.Now; a certificate not
            // yet valid or already expired gives kINVALID_CERTIFICATE_DATE, as does any parse
            // exception.
            lastErrorCode = 0;
            try
            {
                X509Certificate2 x509Cert2 = new X509Certificate2(certificate.GetRawCertData());
                DateTime dNotBefore = x509Cert2.NotBefore;
                DateTime dNotAfter = x509Cert2.NotAfter;

                if (dNotBefore > DateTime.Now || dNotAfter < DateTime.Now)
                {
                    lastErrorCode = kINVALID_CERTIFICATE_DATE;
                }
            }
            catch (Exception exc)
            {
                lastErrorCode = kINVALID_CERTIFICATE_DATE;
                log(this.GetType().Name + ".testCertificate 1: " + exc.ToString());
            }

            return lastErrorCode;
        }

        // Najde prislusny plugin k danej instancii zoznamu objektov
        private bool getPluginByObjectType(string objTypeName, out PluginHost ph)
        {
            // Returns the first plugin whose TypeName equals the given name, the same exact-name
            // rule that AddObject applies.
            foreach (PluginHost p in plugins)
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
        private int buildXades()
        {
            try
            {
                // The three fragments are built first because SignedInfo embeds their digests.
                // Each declares every namespace that is in scope at its final place, so digesting
                // the standalone string matches what a verifier computes in the document.
                string keyInfo = createKeyInfo();
                string signedProps = createSignedProperties();
                string signatureProperties = createSignatureProperties();
                string signedInfo = createSignedInfo(signedProps, keyInfo, signatureProperties);
                if (signedInfo == "")
                {
                    log(this.GetType().Name + ".BuildSignature 0: SignedInfo = \"\"");
                    lastErrorCode = kINVALID_ARGUMENT;
                    return lastErrorCode;
                }

                // These canonical bytes serve both as the input to the signing digest and as the
                // data for the self-check by VerifySign below.
                Stream s = Core.Canonicalize(signedInfo);
                byte[] canonicalizedSignedInfo = new byte[s.Length];
                s.Read(canonicalizedSignedInfo, 0, canonicalizedSignedInfo.Length); s.Close();

                string sign_error = "";
                int sign_errCode = 0;

                // Vypocitame digest z SignedInfo
                byte[] digestValue = Core.PrepareDigest(Core.ComputeDigest(canonicalizedSignedInfo, this.digestAlg), this.digestAlg);

                // Ziskame z certifikatu verejny kluc aby sme vedeli urcit typ mechanizmu (RSA/DSA/ECDSA) na ough podpisovania
                byte[] publicKey = certificate.GetPublicKey();

                byte[] signatureBytes = null;
                // The public key lets the token side find the matching private key and pick the
                // mechanism by key type, as the comment above says.
                int nRes = this.signer.SignHash(publicKey, digestValue, out signatureBytes);
                // A token failure marks the signer as needing configuration, so later SignXX calls
                // return kSIGNER_NOT_CONFIGURED until Configure succeeds.
                if (nRes != 0 || signatureBytes == null)
                {
                    log(this.signer.ErrorMessage);
                    this.needsConfiguration = true;
                    this.lastErrorCode = nRes;
                    this.signatureCreatedAt = DateTime.MinValue;
                    return this.lastErrorCode;
                }

                this.signatureValue = Convert.ToBase64String(signatureBytes);
                this.signatureCreatedAt = DateTime.Now;

                // The new signature is verified with the certificate before it is used. A failure
                // without its own code is reported as kSIGNATURE_VERIFICATION_ERROR, and
                // signedXmlWithEnvelope is then not updated.
                if (!Core.VerifySign(certificate.GetRawCertData(), signatureBytes, canonicalizedSignedInfo, this.digestAlg, out sign_error, out sign_errCode))
                {
                    if (sign_errCode == 0)
                    {
                        sign_errCode = kSIGNATURE_VERIFICATION_ERROR;
                        sign_error = this.GetType().Name + ".buildXades 10: Verification failed";
                    }
                    log(sign_error);
                    lastErrorCode = sign_errCode;
                    return lastErrorCode;
                }

                // The base64 signature value is placed after the SignedInfo that was signed; the
                // envelope then wraps the signature together with the plugin objects.
                string signature = createSignature(keyInfo, signedProps, signedInfo, Core.FormatBase64(signatureBytes), signatureProperties);
                signedXmlWithEnvelope = createEnvelope(signature);
            }
            catch (Exception e)
            {
                log(this.GetType().Name + ".buildXades 100: exception: " + e.ToString());
                lastErrorCode = kBUILD_XADES_EXCEPTION;
                return lastErrorCode;
            }
            return lastErrorCode;
        }
        private int processData()
        {
            // Rebuilds the four fragment lists from scratch each run, so only the current objects
            // contribute. Any unknown type or SetData failure stops processing with a code.
            lastErrorCode = 0;
            this.dsObjets.Clear();
            this.dsManifests.Clear();
            this.dsReferences.Clear();
            this.xadesDof.Clear();
            foreach (Object o in objects)
            {
                PluginHost ph = null;
                if (getPluginByObjectType(o.GetType().ToString(), out ph))
                {
                    // Each object is handed its digest algorithm and the envelope namespace
                    // declaration as an attribute string before its fragments are read back.
                    if (!ph.SetData(o, digestAlg, string.Format("xmlns:xzep=\"{0}\"", envelopeNS)))
                    {
                        log(this.GetType().Name + ".processData 5: SetData error for object: "
                            + o.GetType().ToString() + ", objectId: " + ph.GetObjectId(o) + ". Description: " + ph.ErrorMessage);
                        lastErrorCode = kADD_OBJECT_ERROR;
                        return lastErrorCode;
                    }
                    // Fragments are appended in object order, so the order of AddObject calls
                    // decides the order of objects, references, manifests and data object formats
                    // in the output.
                    foreach (string s in ph.GetDSObjects())
                    {
                        dsObjets.Add(s);
                    }
                    foreach (string s in ph.GetDSManifests())
                    {
                        dsManifests.Add(s);
                    }
                    foreach (string s in ph.GetDSRefernces())
                    {
                        dsReferences.Add(s);
                    }
                    foreach (string s in ph.GetXadesDataObjectFormats())
                    {
                        xadesDof.Add(s);
                    }

                }
                else
                {
                    log("processData 10: Unknown object: " + o.GetType().ToString());
                    lastErrorCode = kUNKNOWN_OBJECT;
                    return lastErrorCode;
                }
            }
            return lastErrorCode;
        }

        private byte[] getSignatureTimeStampOctetStream()
        {
            // Rebuilds the bytes that are time-stamped: the ds:SignatureValue element of the
            // current envelope, carrying its inherited namespace declarations, in inclusive C14N
            // form. Both the request and the response check call this, so their hashes match.
            XmlTextReader reader = new XmlTextReader(this.signedXmlWithEnvelope, XmlNodeType.Element, null);
            reader.Normalization = true;
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(reader);
            reader.Close();
            XmlNamespaceManager nsManager = new XmlNamespaceManager(xmlDoc.NameTable);
            nsManager.AddNamespace("xades", this.xadesNS);
            nsManager.AddNamespace("ds", this.dsNS);
            nsManager.AddNamespace("xzep", this.envelopeNS);

            XmlNode sigValueNode = xmlDoc.SelectSingleNode("/xzep:DataEnvelope/ds:Signature/ds:SignatureValue", nsManager);
            // Null is returned, not thrown, when the element is missing or canonicalization fails;
            // the callers then pass on or hash a null value.
            if (sigValueNode == null) return null;

            try
            {
                return ((MemoryStream)canonicalize(beforeCanonicalize(sigValueNode))).ToArray();
            }
            catch (Exception) { return null; }
        }

        /// <summary>
        /// Copies a node into its own document and adds the namespace declarations it inherits from
        /// its ancestors. Canonicalizing the copy then gives the same bytes as inclusive
        /// canonicalization of the node in place.
        /// </summary>
        private XmlDocument beforeCanonicalize(XmlNode inputNode)
        {

            Hashtable declarationNamespaces = new Hashtable();
            XmlNode inputNode1 = inputNode;
            string nsKey;
            XmlTextReader reader = new XmlTextReader(inputNode1.OuterXml, XmlNodeType.Element, null);
            reader.Normalization = true;
            XmlDocument outDoc = new XmlDocument();
            outDoc.PreserveWhitespace = true;
            outDoc.Load(reader);

            // First pass records, for each ancestor element up to the document, the namespace of
            // its prefix, with the default namespace recorded under xmlns. The nearest ancestor
            // wins when a prefix repeats.
            while (inputNode1.ParentNode != null && inputNode1.ParentNode.NodeType != XmlNodeType.Document)
            {
                inputNode1 = inputNode1.ParentNode;
                if (inputNode1.Prefix.Length == 0)
                    nsKey = "xmlns";
                else
                    nsKey = "xmlns:" + inputNode1.Prefix;
                if (!declarationNamespaces.Contains(nsKey))
                    declarationNamespaces.Add(nsKey, inputNode1.NamespaceURI);
            }
            // Reads the copied subtree element by element so that each prefix used inside it can
            // get a declaration on the copy's root.
            XmlParserContext context = new XmlParserContext(null, null, null, XmlSpace.Preserve);

            reader = new XmlTextReader(outDoc.DocumentElement.OuterXml, XmlNodeType.Element, context);
            while (reader.Read())
            {

                if (reader.NodeType == XmlNodeType.Element)
                {
                    bool hasAttr = true;
                    // An element is skipped when any attribute of the copy's root already has its
                    // namespace URI as value, meaning the namespace is already declared there.
                    for (int i = 0; i < outDoc.DocumentElement.Attributes.Count && hasAttr; i++)
                        if (outDoc.DocumentElement.Attributes[i].Value == reader.NamespaceURI)
                            hasAttr = false;

                    if (hasAttr && reader.NamespaceURI.Length != 0)
                    {
                        if (reader.Prefix.Length == 0)
                            nsKey = "xmlns";
                        else
                            nsKey = "xmlns:" + reader.Prefix;
                        // A declaration is added only when an ancestor bound the same prefix to
                        // the same URI.
                        if (declarationNamespaces.Contains(nsKey))
                        {
                            if ((string)declarationNamespaces[nsKey] == reader.NamespaceURI)
                            {

                                XmlAttribute nAttr = outDoc.CreateAttribute(nsKey);
                                nAttr.Value = reader.NamespaceURI;
                                outDoc.DocumentElement.Attributes.Append(nAttr);
                            }
                        }
                    }
                }
            }
            reader.Close();

            // Second pass gathers the declarations the root now has, then walks all original
            // ancestors, nearest first, and adds every remaining xmlns attribute they carry.
            // Unused namespaces inherited from above are kept too, as inclusive C14N requires.
            inputNode1 = outDoc.DocumentElement;
            Hashtable actualDeclarations = new Hashtable();
            if (inputNode1.Attributes != null)
            {
                foreach (XmlAttribute attr in inputNode1.Attributes)
                {
                    if (attr.Name.StartsWith("xmlns") && !actualDeclarations.Contains(attr.Name))
                        actualDeclarations.Add(attr.Name, attr.Value);
                }
            }
            declarationNamespaces.Clear();
            inputNode1 = inputNode;
            while (inputNode1.ParentNode != null)
            {
                inputNode1 = inputNode1.ParentNode;
                if (inputNode1.Attributes != null)
                {
                    foreach (XmlAttribute attr in inputNode1.Attributes)
                    {
                        if (attr.Name.StartsWith("xmlns") && !actualDeclarations.Contains(attr.Name) && !declarationNamespaces.Contains(attr.Name))
                            declarationNamespaces.Add(attr.Name, attr.Value);
                    }
                }
            }

            foreach (string nName in declarationNamespaces.Keys)
            {
                XmlAttribute nAttr = outDoc.CreateAttribute(nName);
                nAttr.Value = (string)declarationNamespaces[nName];
                outDoc.DocumentElement.Attributes.Append(nAttr);
            }
            return outDoc;
        }
        private Stream canonicalize(XmlDocument xml)
        {
            // Inclusive C14N without comments, matching the ds:CanonicalizationMethod written in
            // SignedInfo.
            XmlDsigC14NTransform transform = new XmlDsigC14NTransform(false);
            transform.LoadInput(xml);
            return (Stream)transform.GetOutput();
        }
        /// <summary>
        /// Accepts a time stamp token only after it parses, passes token validation, names a
        /// configured TSA policy, uses an imprint algorithm that policy allows, and its imprint
        /// equals a fresh digest of the canonical SignatureValue. Only then is UnsignedProperties
        /// added.
        /// </summary>
        private bool addSignatureTimestamp(byte[] tsToken, byte[] tsCert)
        {
            try
            {
                string errMsg = "";
                if (string.IsNullOrWhiteSpace(this.signedXmlWithEnvelope))
                {
                    throw new Exception("signature is null or empty");
                }

                this.tokenInfo = Tsp.GetTimeStampTokenInfo(tsToken, tsCert, out errMsg);
                if (this.tokenInfo == null)
                {
                    throw new Exception(errMsg);
                }

                if (!Tsp.ValidateTimeStampToken(this.tokenInfo.TsToken, out errMsg))
                {
                    throw new Exception(errMsg);
                }

                // The token's own policy becomes the active TSA policy, so the constraint check
                // below uses that policy and not the one named in the request.
                if (!ConfigReader.SetTsaPolicy(this.tokenInfo.TsaPolicy))
                {
                    throw new Exception("unknown token tsa policy '" + this.tokenInfo.TsaPolicy + "'.");
                }

                // The digest is computed with the algorithm recorded in the token, so the
                // comparison works whichever allowed algorithm the request used.
                string hashValueComputed = Convert.ToBase64String(Core.ComputeDigest(getSignatureTimeStampOctetStream(), this.tokenInfo.MessageImprintDigestAlg));
                if (!ConfigReader.TsaPolicy.MessageImprintAlgorithmConstraints.Contains(Core.GetDigestAlgUri(this.tokenInfo.MessageImprintDigestAlg)))
                {
                    throw new Exception("unsupported hash algorithm '" + Core.GetDigestAlgUri(this.tokenInfo.MessageImprintDigestAlg) +
                        "' by time stamp signature policy '" + tokenInfo.TsaPolicy + "'.");
                }
                string hashValueInTs = Convert.ToBase64String(this.tokenInfo.MessageImprint);

                // Base64 strings of both digests are compared, so any change to the signature
                // after the request was made leads to rejection.
                if (hashValueComputed != hashValueInTs)
                {
                    throw new Exception("different hash value='" + hashValueComputed + "' != '" + hashValueInTs + "'.");
                }

                this.signedXmlWithEnvelopeAndTimeStamp = extendEPES2T(this.tokenInfo.TsToken);

                return true;
            }
            catch (Exception exc)
            {
                log(this.GetType().Name + ".AddSignatureTimestamp: " + exc.Message);
                // Outputs are cleared, and the caller turns this into code 204.
                this.signedXmlWithEnvelopeAndTimeStamp = null;
                this.tokenInfo = null;
                return false;
            }
        }

        /// <summary>
        /// Re-parses the signed envelope, appends UnsignedProperties with the token as the last
        /// child of QualifyingProperties, and returns the new document element.
        /// </summary>
        private string extendEPES2T(byte[] tsToken)
        {
            XmlTextReader reader = new XmlTextReader(this.signedXmlWithEnvelope, XmlNodeType.Element, null);
            reader.Normalization = true;
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(reader);
            reader.Close();
            XmlNamespaceManager nsManager = new XmlNamespaceManager(xmlDoc.NameTable);
            nsManager.AddNamespace("xades", this.xadesNS);
            nsManager.AddNamespace("ds", this.dsNS);
            nsManager.AddNamespace("xzep", this.envelopeNS);
            XmlNode qNode = xmlDoc.SelectSingleNode("/.//xades:QualifyingProperties", nsManager);

            // The prefix is read from the document so the new elements reuse the one bound by
            // createQualifyingPropertiesObject, xades.
            string xadesNamespacePrefix = xmlDoc.SelectSingleNode(".//xades:QualifyingProperties", nsManager).GetPrefixOfNamespace(this.xadesNS);
            XmlNode uNode = createUnsignedProperties(xmlDoc, xadesNamespacePrefix, tsToken);
            qNode.AppendChild(uNode);
            return xmlDoc.DocumentElement.OuterXml;
        }

        private XmlNode createUnsignedProperties(XmlDocument xmlDoc, string prefix, byte[] tsToken)
        {
            // Create UnsignedProperties node.
            XmlElement uPropsElem = xmlDoc.CreateElement(prefix, "UnsignedProperties", this.xadesNS);

            // Create UnsignedSignatureProperties node.
            XmlElement uSignPropsElem = xmlDoc.CreateElement(prefix, "UnsignedSignatureProperties", this.xadesNS);

            // Create SignatureTimeStamp node.
            XmlElement signTimeStamp = xmlDoc.CreateElement(prefix, "SignatureTimeStamp", this.xadesNS);
            // Gives the time stamp its own Id by the same rule as the other derived Ids, for
            // example S1SignatureTimeStamp for signature S1.
            signTimeStamp.SetAttribute("Id", this.signatureId + "SignatureTimeStamp");

            // Create and add EncapsulatedTimeStamp node.
            XmlElement encTimeStampElem = xmlDoc.CreateElement(prefix, "EncapsulatedTimeStamp", this.xadesNS);
            XmlText timeStampText = xmlDoc.CreateTextNode(Convert.ToBase64String(tsToken));
            encTimeStampElem.AppendChild(timeStampText);
            signTimeStamp.AppendChild(encTimeStampElem);

            uSignPropsElem.AppendChild(signTimeStamp);
            uPropsElem.AppendChild(uSignPropsElem);

            return uPropsElem;
        }

        /// <summary>
        /// Writes ds:KeyInfo with the certificate, issuer and decimal serial, and subject. It
        /// declares both ds and xzep itself because it is digested standalone, and in the envelope
        /// its ancestors declare exactly those two.
        /// </summary>
        private string createKeyInfo()
        {
            StringWriter sw = new StringWriter();
            XmlTextWriter xw = new XmlTextWriter(sw);

            xw.WriteStartElement("ds:KeyInfo");
            xw.WriteAttributeString("Id", idsHT["KeyInfo"].ToString());
            xw.WriteAttributeString("xmlns:ds", this.dsNS);
            xw.WriteAttributeString("xmlns:xzep", this.envelopeNS);

            xw.WriteStartElement("ds:X509Data");

            xw.WriteElementString("ds:X509Certificate", Core.FormatBase64(certificate.GetRawCertData()));
            xw.WriteStartElement("ds:X509IssuerSerial");
            xw.WriteElementString("ds:X509IssuerName", certificate.Issuer);
            xw.WriteElementString("ds:X509SerialNumber", Core.GetSerialNumberDec(certificate.GetRawCertData()));
            xw.WriteEndElement();
            xw.WriteElementString("ds:X509SubjectName", certificate.Subject);

            xw.WriteEndElement();
            xw.WriteEndElement();

            xw.Close();

            return sw.ToString();
        }

        /// <summary>
        /// Assembles SignedInfo as a string. It references SignedProperties, then every plugin
        /// reference in object order, then SignatureProperties and KeyInfo, each with C14N and the
        /// chosen digest. It also sets signatureAlgUri.
        /// </summary>
        private string createSignedInfo(string signedProperties, string keyInfo, string signatureProperies)
        {
            string retval;
            retval = "<ds:SignedInfo xmlns:ds=\"" + this.dsNS + "\" xmlns:xzep=\"" + this.envelopeNS + "\">";
            retval += "<ds:CanonicalizationMethod Algorithm=\"http://www.w3.org/TR/2001/REC-xml-c14n-20010315\" />";
            signatureAlgUri = Core.GetSignatureAlgUri(digestAlg);
            retval += "<ds:SignatureMethod Algorithm=\"" + signatureAlgUri + "\" />";

            // The SignedProperties reference carries the XAdES type so verifiers can identify the
            // qualifying properties.
            retval += "<ds:Reference Id=\"" + idsHT["ReferenceSignedProperties"] + "\" Type=\"http://uri.etsi.org/01903#SignedProperties\" URI=\"#" + idsHT["SignedProperties"] + "\">";
            retval += "<ds:Transforms><ds:Transform Algorithm=\"http://www.w3.org/TR/2001/REC-xml-c14n-20010315\" /></ds:Transforms>";
            retval += "<ds:DigestMethod Algorithm=\"" + Core.GetDigestAlgUri(digestAlg) + "\" />";
            retval += "<ds:DigestValue>" + Core.ComputeDigest(Core.Canonicalize(signedProperties), digestAlg) + "</ds:DigestValue>";
            retval += "</ds:Reference>";

            foreach (string s in dsReferences)
            {
                retval += s;
            }
            retval += "<ds:Reference Id=\"" + idsHT["ReferenceSignatureProperties"] + "\" Type=\"http://www.w3.org/2000/09/xmldsig#SignatureProperties\" URI=\"#" + idsHT["SignatureProperties"] + "\">";
            retval += "<ds:Transforms><ds:Transform Algorithm=\"http://www.w3.org/TR/2001/REC-xml-c14n-20010315\" /></ds:Transforms>";
            retval += "<ds:DigestMethod Algorithm=\"" + Core.GetDigestAlgUri(digestAlg) + "\" />";
            retval += "<ds:DigestValue>" + Core.ComputeDigest(Core.Canonicalize(signatureProperies), digestAlg) + "</ds:DigestValue>";
            retval += "</ds:Reference>";

            // v1.0 and v1.1 mark the KeyInfo reference with the Object type; v2.0 writes it
            // without a Type attribute.
            if (this.envelopeNS == EnvelopeNamespaces.EnvelopeNS10 || this.envelopeNS == EnvelopeNamespaces.EnvelopeNS11)
            {
                retval += "<ds:Reference Id=\"" + idsHT["ReferenceKeyInfo"] + "\" Type=\"http://www.w3.org/2000/09/xmldsig#Object\" URI=\"#" + idsHT["KeyInfo"] + "\">";
            }
            else if (this.envelopeNS == EnvelopeNamespaces.EnvelopeNS20)
            {
                retval += "<ds:Reference Id=\"" + idsHT["ReferenceKeyInfo"] + "\" URI=\"#" + idsHT["KeyInfo"] + "\">";
            }
            retval += "<ds:Transforms><ds:Transform Algorithm=\"http://www.w3.org/TR/2001/REC-xml-c14n-20010315\" /></ds:Transforms>";
            retval += "<ds:DigestMethod Algorithm=\"" + Core.GetDigestAlgUri(digestAlg) + "\" />";
            retval += "<ds:DigestValue>" + Core.ComputeDigest(Core.Canonicalize(keyInfo), digestAlg) + "</ds:DigestValue>";
            retval += "</ds:Reference>";

            retval += "</ds:SignedInfo>";
            return retval;
        }

        /// <summary>
        /// Wraps SignedProperties in QualifyingProperties, whose Target points to the ds:Signature
        /// Id, and that inside a ds:Object. The xades declaration here is the one extendEPES2T
        /// reuses.
        /// </summary>
        private string createQualifyingPropertiesObject(string signedProperties)
        {
            string retval = "<ds:Object>";
            retval += "<xades:QualifyingProperties xmlns:xades=\"" + xadesNS + "\" Target=\"#" + signatureId + "\">";
            retval += signedProperties;
            retval += "</xades:QualifyingProperties>";
            retval += "</ds:Object>";
            return retval;
        }
        /// <summary>
        /// Create Xades SignedProperties from the loaded signing certificate
        /// </summary>
        /// <returns>SignedProperties XML</returns>
        private string createSignedProperties()
        {
            // Builds the signed XAdES properties: optional SigningTime, the signer certificate
            // digest and issuer serial, the policy identifier with its hash, and the plugins' data
            // object formats.
            string retval;
            retval = "<xades:SignedProperties Id=\"" + idsHT["SignedProperties"]
                + "\" xmlns:ds=\"" + dsNS
                + "\" xmlns:xades=\"" + xadesNS + "\" xmlns:xzep=\"" + this.envelopeNS + "\">";
            retval += "<xades:SignedSignatureProperties>";
            if (this.signingTime)
            {
                // Written as local time with offset, for example hours:minutes:seconds followed by
                // +01:00; the format string escapes the separators so the culture cannot change
                // them.
                retval += "<xades:SigningTime>" + this.signingTimeUtc.ToString("yyyy'-'MM'-'ddTHH':'mm':'sszzz") + "</xades:SigningTime>";
            }

            retval += "<xades:SigningCertificate><xades:Cert>";
            retval += "<xades:CertDigest>";
            // digestAlgUri here is the normalized value set in signData, the same algorithm used
            // for the certificate digest on the next line.
            retval += "<ds:DigestMethod Algorithm=\"" + digestAlgUri + "\"/>";
            retval += "<ds:DigestValue>" + Core.FormatBase64(Core.ComputeDigest(certificate.GetRawCertData(), digestAlg)) + "</ds:DigestValue>";
            retval += "</xades:CertDigest>";
            retval += "<xades:IssuerSerial>";
            // Escaped by hand because this fragment is built by string concatenation, unlike
            // createKeyInfo, whose writer escapes text.
            retval += "<ds:X509IssuerName>" + System.Security.SecurityElement.Escape(certificate.Issuer) + "</ds:X509IssuerName>";
            retval += "<ds:X509SerialNumber>" + Core.GetSerialNumberDec(certificate.GetRawCertData()) + "</ds:X509SerialNumber>";
            retval += "</xades:IssuerSerial>";
            retval += "</xades:Cert></xades:SigningCertificate>";

            retval += "<xades:SignaturePolicyIdentifier><xades:SignaturePolicyId>";
            retval += "<xades:SigPolicyId><xades:Identifier>" + ConfigReader.SPIdentifier + "</xades:Identifier></xades:SigPolicyId>";

            string SPDigestAlgorithmUri;
            // The policy hash is looked up for the signing digest URI, and the lookup reports
            // which algorithm URI the stored hash uses; that URI is written into DigestMethod.
            string spHash = ConfigReader.GetSPDigestValue(Core.GetDigestAlgUri(digestAlg), out SPDigestAlgorithmUri);

            retval += "<xades:SigPolicyHash><ds:DigestMethod Algorithm=\"" + SPDigestAlgorithmUri + "\" />" +
                "<ds:DigestValue>" + Core.FormatBase64(spHash) + "</ds:DigestValue></xades:SigPolicyHash>";
            retval += "</xades:SignaturePolicyId></xades:SignaturePolicyIdentifier>";

            retval += "</xades:SignedSignatureProperties>";
            retval += "<xades:SignedDataObjectProperties>";

            // One DataObjectFormat per plugin fragment, in object order as collected by
            // processData.
            foreach (string s in xadesDof)
            {
                retval += s;
            }

            retval += "</xades:SignedDataObjectProperties>";
            retval += "</xades:SignedProperties>";
            return retval;
        }
        /// <summary>
        /// Records the envelope namespace as SignatureVersion and lists product name and version
        /// for this class and for every loaded plugin, including plugins that handled none of the
        /// signed objects.
        /// </summary>
        private string createSignatureProperties()
        {
            string retval = "";
            retval = "<ds:SignatureProperties Id=\"" + idsHT["SignatureProperties"] + "\" xmlns:ds=\"" + this.dsNS + "\" xmlns:xzep=\"" + this.envelopeNS + "\">";
            retval += "<ds:SignatureProperty Target=\"#" + signatureId + "\">";
            retval += "<xzep:SignatureVersion>" + this.envelopeNS + "</xzep:SignatureVersion>";
            retval += "</ds:SignatureProperty>";
            retval += "<ds:SignatureProperty Target=\"#" + signatureId + "\">";
            retval += "<xzep:ProductInfos>";
            retval += "<xzep:ProductInfo>";
            retval += "<xzep:ProductName>" + typeof(DBulkSignerXades).FullName + "</xzep:ProductName>";
            retval += "<xzep:ProductVersion>" + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString() + "</xzep:ProductVersion>";
            retval += "</xzep:ProductInfo>";
            foreach (PluginHost ph in plugins)
            {
                retval += "<xzep:ProductInfo>";
                retval += "<xzep:ProductName>" + ph.TypeName + "</xzep:ProductName>";
                retval += "<xzep:ProductVersion>" + ph.PluginVersion + "</xzep:ProductVersion>";
                retval += "</xzep:ProductInfo>";
            }
            retval += "</xzep:ProductInfos>";
            retval += "</ds:SignatureProperty>";
            retval += "</ds:SignatureProperties>";
            return retval;
        }
        /// <summary>
        /// Joins the parts in fixed order: SignedInfo, SignatureValue, KeyInfo, qualifying
        /// properties, signature properties and, only when plugins supplied manifests, one more
        /// ds:Object holding all of them.
        /// </summary>
        private string createSignature(string keyInfo, string signedProps, string signedInfo, string signatureValue, string signatureProperies)
        {
            string retval = "<ds:Signature Id=\"" + signatureId + "\" xmlns:ds=\"" + dsNS + "\">";
            retval += signedInfo;
            retval += "<ds:SignatureValue Id=\"" + idsHT["SignatureValue"] + "\">" + signatureValue + "</ds:SignatureValue>";
            retval += keyInfo;
            retval += createQualifyingPropertiesObject(signedProps);
            retval += "<ds:Object>" + signatureProperies + "</ds:Object>";
            if (dsManifests.Count > 0)
            {
                retval += "<ds:Object>";
                foreach (string s in dsManifests)
                {
                    retval += s;
                }
                retval += "</ds:Object>";
            }
            retval += "</ds:Signature>";
            return retval;
        }
        /// <summary>
        /// Wraps the plugin objects and the signature in xzep:DataEnvelope. URI, Id and Description
        /// are written only when non-blank, so a v1.0 signature from Sign carries none of them.
        /// </summary>
        private string createEnvelope(string signature)
        {
            StringWriter sw = new StringWriter();
            XmlTextWriter xw = new XmlTextWriter(sw);

            xw.WriteStartElement("xzep:DataEnvelope");
            xw.WriteAttributeString("xmlns:xzep", envelopeNS);
            if (!isStringNullOrEmpty(dataEnvelopeURI))
            {
                xw.WriteAttributeString("URI", dataEnvelopeURI);
            }
            if (!isStringNullOrEmpty(dataEnvelopeId))
            {
                xw.WriteAttributeString("Id", dataEnvelopeId);
            }
            if (!isStringNullOrEmpty(dataEnvelopeDesc))
            {
                xw.WriteAttributeString("Description", dataEnvelopeDesc);
            }

            // Plugin objects are written raw before the signature, so their references resolve to
            // siblings of ds:Signature inside the envelope.
            foreach (string s in dsObjets)
            {
                xw.WriteRaw(s);
            }
            xw.WriteRaw(signature);
            xw.WriteEndElement();

            xw.Close();
            return sw.ToString();
        }

    }
}
