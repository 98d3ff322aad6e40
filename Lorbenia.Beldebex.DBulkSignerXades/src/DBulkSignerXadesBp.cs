using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using Lorbenia.Beldebex.DBulkSignerXades.Forms;
using Lorbenia.Beldebex.DSignerCorePkcs11;
using Lorbenia.Beldebex.DSignerSvrXades.Plugin;
using Lorbenia.Beldebex.DSignerSvrXades;

namespace Lorbenia.Beldebex.DBulkSignerXades
{
    public class DBulkSignerXadesBp : IDBulkSignerXadesBp
    {
        private Core.DigestAlgs digestAlg;
        private byte[] signatureWithASiCEnvelope = null;
        private X509Certificate certificate = null;
        private bool includeSigningTime = false;
        private bool signingTime = false;
        private Hashtable idsHT = null;
        private DBulkSignerCorePkcs11 signer = null;
        private byte[] signatureAndTimeStampWithASiCEnvelope = null;
        private TimeStampTokenInfo tokenInfo = null;
        private long nonce = -1;
        private int lastErrorCode = 0;
        private bool isInitialized = false;
        private string errorDescription = string.Empty;
        private string signatureId = "";
        private string requestId = "";
        private DateTime signingTimeUtc = DateTime.MinValue;
        private string digestAlgUri = "";
        private string[] hsmUrls = null;
        private string signatureAlgUri = "";
        private XmlDocument errorMessagesDoc = null;
        private ArrayList plugins = null;
        private List<OdfManifest.FileEntry> odfFileEntries = new List<OdfManifest.FileEntry>(); // pre referencie na objekty do manifestu - v poradi podpisovania
        private string xadesSignatures = "";

        private bool needsConfiguration = true;

        private string dsNS = "http://www.w3.org/2000/09/xmldsig#";
        private string xadesNS = "http://uri.etsi.org/01903/v1.3.2#";
        private string asicNS = "http://uri.etsi.org/02918/v1.2.1#";
        private string xzepNS = "http://www.lorbenia.sk/ep/signature_formats/xades_zepbp/v1.0";

        private ArrayList objects = new ArrayList();
        private ArrayList objectIds = new ArrayList();

        private List<KeyValuePair<string, byte[]>> signedFiles = new List<KeyValuePair<string, byte[]>>();

        private StringCollection xadesDof = new StringCollection();
        private StringCollection dsReferences = new StringCollection();


        private string hsmDeviceName = "";
        private DateTime signatureCreatedAt = DateTime.MinValue;
        private string signatureValue = "";

        public DBulkSignerXadesBp()
        {
            hsmUrls = null;
            plugins = PluginTools.LoadBpPlugins();
            initialize();
        }

        /// <summary>
        /// The finalizer releases the HSM session held by signer. No other method in this class
        /// disposes it.
        /// </summary>
        ~DBulkSignerXadesBp()
        {
            isInitialized = false;
            if (signer != null)
                signer.Dispose();
        }

        /// <summary>
        /// Zisti, ci je potrebne konfigurovat SignerProperties.
        /// </summary>
        /// <returns>Vrati TRUE v pripade, ze je potrebne konfigurovat SignerProperties, FALSE v pripade, ze sa jedna len o reload.</returns>
        public bool NeedsConfiguration { get { return needsConfiguration; } }

        /// <summary>
        /// Inicializacia objektu spravca svorky.
        /// </summary>
        /// <returns>0 v pripade, ze nenastala chyba (lastErrorCode bude vtedy inicalizovane na 0) alebo kod chyby, ktora nastala. V lastErrorCode bude vrateny rovnaky kod chyby.</returns>
        private int initialize()
        {
            lastErrorCode = 0;
            errorDescription = string.Empty;
            try
            {
                // Once initialized, only ConfigReader is reloaded. The signer and the error
                // catalogue are not created again.
                if (isInitialized)
                {
                    ConfigReader.Initialize();
                    return lastErrorCode;
                }

                Stream chybStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Lorbenia.Beldebex.DBulkSignerXades.ErrorMessages.xml");
                if (chybStream == null)
                {
                    throw new Exception("Can't read resource Lorbenia.Beldebex.DBulkSignerXades.ErrorMessages.xml");
                }
                byte[] chybaBlob = new byte[Convert.ToInt32(chybStream.Length)];
                chybStream.Read(chybaBlob, 0, chybaBlob.Length);
                chybStream.Close();
                errorMessagesDoc = new XmlDocument();
                errorMessagesDoc.LoadXml(Encoding.UTF8.GetString(chybaBlob));

                // The signer is created only when configuration exists. Without it, initialization
                // still succeeds but needsConfiguration stays true, and Sign returns 101.
                if (ConfigReader.SignerProperties != null)
                {
                    initializeSigner();
                }

                isInitialized = true;

            }
            catch (Exception ex)
            {
                // A nonzero code set by initializeSigner is kept. Only errors that set no code
                // become 100.
                if (lastErrorCode == 0)
                    lastErrorCode = 100;
                log("DBulkSignerXadesBp.Initialize 1: " + ex.ToString());
            }

            return lastErrorCode;
        }

        private void initializeSigner()
        {
            signer = new DBulkSignerCorePkcs11();

            lastErrorCode = signer.Initialize(ConfigReader.SignerProperties.Pkcs11ProviderName, Environment.ExpandEnvironmentVariables(ConfigReader.SignerProperties.Pkcs11ProviderLibPath), ConfigReader.SignerProperties.SlotId);
            if (lastErrorCode != 0)
            {
                needsConfiguration = true;
                throw new Exception($"DBulkSignerXades.initializeSigner 1: Can't initialize DBulkSignerCorePkcs11. libPath={ConfigReader.SignerProperties.Pkcs11ProviderLibPath} slotId={ConfigReader.SignerProperties.SlotId} errCode={lastErrorCode} errMsg={signer.ErrorMessage}");
            }

            List<byte[]> certs;
            lastErrorCode = signer.GetCertificates(out certs);
            if (lastErrorCode != 0)
            {
                needsConfiguration = true;
                throw new Exception($"DBulkSignerXades.initializeSigner 2: Can't retrieve certificates from DBulkSignerCorePkcs11. libPath={ConfigReader.SignerProperties.Pkcs11ProviderLibPath} slotId={ConfigReader.SignerProperties.SlotId} errCode={lastErrorCode} errMsg={signer.ErrorMessage}");
            }

            if (certs == null || certs.Count == 0)
            {
                needsConfiguration = true;
                throw new Exception($"DBulkSignerXades.initializeSigner 3: DBulkSignerCorePkcs11 returns empty list of certificates. libPath={ConfigReader.SignerProperties.Pkcs11ProviderLibPath} slotId={ConfigReader.SignerProperties.SlotId} errCode={lastErrorCode} errMsg={signer.ErrorMessage}");
            }

            // The configured certificate must match one on the token byte for byte, compared
            // through the Base64 form of the DER bytes. Any failure marks the signer as needing
            // configuration.
            if (!certs.ConvertAll(Convert.ToBase64String).Contains(Convert.ToBase64String(ConfigReader.SignerProperties.SigningCertificate)))
            {
                needsConfiguration = true;
                throw new Exception($"DBulkSignerXades.initializeSigner 3: Can't find configured signing certificate. libPath={ConfigReader.SignerProperties.Pkcs11ProviderLibPath} slotId={ConfigReader.SignerProperties.SlotId} errCode={lastErrorCode} errMsg={signer.ErrorMessage}");
            }

            needsConfiguration = false;
        }

        private void signData(byte[] certificate, string digestAlgUri, string signaturePolicyIdentifier)
        {
            requestId = Guid.NewGuid().ToString();

            // Both the return value and lastErrorCode are checked. processData depends on
            // digestAlg and idsHT, which only a successful testInputParamaters sets, and
            // buildXades depends on the references that processData produces.
            if (testInputParamaters(certificate, signaturePolicyIdentifier, ref digestAlgUri) == 0 && lastErrorCode == 0)
            {
                // The URI is rebuilt from the parsed digestAlg, so an alias given by the caller is
                // written in its canonical form.
                this.digestAlgUri = Core.GetDigestAlgUri(digestAlg);
                if (processData() == 0)
                {
                    buildXades();
                }
            }
        }

        /// <summary>
        /// Podpisanie jedneho alebo viacerych zdrojov do XAdES podpisu.
        /// </summary>
        /// <param name="signatureId">ID XAdES podpisu- pouziva sa vo vzniknuvsom podpise</param>
        /// <param name="digestAlgUri">URI pouzivaneho hashovacieho algoritmu - napr.: pouzitelne sa v nasnom systeme tieto: http://www.w3.org/2001/04/xmlenc#sha256 - SHA256, http://www.w3.org/2001/04/xmldsig-more#sha384 - SHA384, http://www.w3.org/2001/04/xmlenc#sha512 - SHA512, SHA1</param>
        /// <param name="signaturePolicyIdentifier">Identifikator policy - vzniknuty XAdES podpis bude pouzitlelny na vymenu v tej pospolitosti <http://open-eid.googlecode.com/svn/specs/te-architecture/4.1/ADR_Technical_Architecture.htm></param>
        /// <returns>0 v pripade, ze nenastala chyba (lastErrorCode bude vtedy inicializovane na 0) alebo kod chyby, ktora nastala. V lastErrorCode bude vrateny rovnaky kod chyby.</returns>
        public int Sign(string signatureId, string digestAlgUri, string signaturePolicyIdentifier)
        {
            lastErrorCode = 0;
            // Sign is the only place that sets this flag to true; ClearObjects resets it.
            includeSigningTime = true;

            if (initialize() != 0)
                return lastErrorCode;

            if (needsConfiguration)
            {
                log("DBulkSignerXadesBp.Sign 1: SignerProperties are not configured.");
                lastErrorCode = 101;
                return lastErrorCode;
            }

            this.signatureId = signatureId;

            //aby sme vedeli vratit info o vytvoreni podpisu aj v pripade neuspechu
            signatureValue = "";
            signatureCreatedAt = DateTime.MinValue;

            signData(ConfigReader.SignerProperties.SigningCertificate, digestAlgUri, signaturePolicyIdentifier);

            return lastErrorCode;
        }

        /// <summary>
        /// Odstranenie vsetkych zdrojov z vnutorneho zoznamu.
        /// </summary>
        public void ClearObjects()
        {
            objectIds.Clear();
            objects.Clear();

            signatureId = "";
            requestId = "";
            digestAlgUri = "";
            signatureAlgUri = "";
            signatureWithASiCEnvelope = null;
            certificate = null;
            includeSigningTime = false;
            signingTime = false;
            signingTimeUtc = DateTime.MinValue;
            odfFileEntries = new List<OdfManifest.FileEntry>();

            xadesSignatures = "";

            signatureAndTimeStampWithASiCEnvelope = null;
            tokenInfo = null;
        }

        /// <summary>
        /// Pridanie objektu do vnutorneho zoznamu.
        /// </summary>
        /// <param name="obj">Jeden objekt (NIE pole/zoznam)</param>
        /// <returns>0 v pripade, ze nenastala chyba (lastErrorCode bude vtedy inicializovane na 0) alebo kod chyby, ktora nastala. V lastErrorCode bude vrateny rovnaky kod chyby.</returns>
        public int AddObject(object obj)
        {
            bool ObjectFound = false;
            string objectId = "";

            if (obj == null)
            {
                log("DBulkSignerXadesBp.AddObject 10: Null object.");
                lastErrorCode = 137;
                return lastErrorCode;
            }

            foreach (PluginHostBp ph in plugins)
            {
                // Plugins are matched on the full type name of the object. The duplicate check
                // ignores case, and a null object gives 137.
                if (ph.TypeName == obj.GetType().ToString())
                {
                    ObjectFound = true;
                    objectId = ph.GetObjectId(obj);
                    foreach (object oI in objectIds)
                    {
                        if (((string)oI).ToLower() == objectId.ToLower())
                        {
                            log("DBulkSignerXadesBp.AddObject 1: Duplicated objectId: " + ph.GetObjectId(obj));
                            lastErrorCode = 132;
                            return lastErrorCode;
                        }
                    }
                }
            }

            if (ObjectFound)
            {
                objectIds.Add(objectId);
                objects.Add(obj);
                return 0;
            }
            log("DBulkSignerXadesBp.AddObject 10: Unknown object type: " + obj.GetType().ToString());
            lastErrorCode = 133;
            return lastErrorCode;
        }

        /// <summary>
        /// Vrati retazec s popisom chyby.
        /// V pripade, ze sa nepodari najst zaznam j databaze s danym kodom chyby, vrati prazdny string.
        /// </summary>
        /// <param name="n">Kod chyby</param>
        /// <returns>Vrati popis chyby.</returns>
        public string GetErrorMessage(long n)
        {
            if (!isInitialized)
                return "Inicializácia neprebehla, popis chyby je uvedený v event logu.";

            // The code is inserted into the XPath as a number, so only numeric codes can reach the
            // query.
            XmlNode chybaNode = errorMessagesDoc.SelectSingleNode("/Errors/Error[@code='" + n.ToString() + "']");
            if (chybaNode != null)
            {
                return chybaNode.Attributes.GetNamedItem("description").Value;
            }
            return "";
        }

        /// <summary>
        /// Vrati retazec s popisom poslednej chyby.
        /// V pripade, ze sa nepodari najst zaznam j databaze s danym kodom chyby, vrati prazdny string.
        /// </summary>
        /// <returns>Vrati popis poslednej chyby.</returns>
        public string GetLastErrorMessage()
        {
            if (!isInitialized)
                return "Inicializácia neprebehla, popis chyby je uvedený v event logu.";

            XmlNode chybaNode = errorMessagesDoc.SelectSingleNode("/Errors/Error[@code='" + lastErrorCode.ToString() + "']");
            if (chybaNode != null)
            {
                return chybaNode.Attributes.GetNamedItem("description").Value;
            }
            return "";
        }

        /// <summary>
        /// Metoda na ziskanie posledneho upresnenia popisu chyby.
        /// </summary>
        /// <returns>posledny upresneny popis chyby</returns>
        public string GetErrorDescription()
        {
            return errorDescription;
        }

        /// <summary>
        /// Vrati vysledny podpis v ASiC kontajneri.
        /// </summary>
        /// <returns>vysledny podpis v ASiC.</returns>
        public byte[] GetSignatureWithASiCEnvelope()
        {
            return signatureWithASiCEnvelope;
        }

        /// <summary>
        /// Vrati cas podpisania objektov v UTC.
        /// </summary>
        /// <returns>Vrati DateTime.MinValue v pripade, ze nedoslo k podpisaniu, (napr. dolo k chybe). V opacnom pripade vrati cas v UTC.</returns>
        public DateTime GetSigningTimeUtc()
        {
            // signingTimeUtc holds local time, so it is converted to UTC here. DateTime.MinValue
            // is returned when no signing took place.
            try { return signingTimeUtc.ToUniversalTime(); } catch { return DateTime.MinValue; }
        }

        /// <summary>
        /// Vrati identifikaciu certifikatu vo formate RFC1779.
        /// </summary>
        /// <returns>Vrati retazec subjektu certifikatu.
        /// V pripade, ze nedoslo od podpisania (napr. vzniklol chybe), vrati prazdny retazec.</returns>
        public string GetSignerIdentification()
        {
            try { return certificate.Subject; } catch { return ""; }
        }

        /// <summary>
        /// Vrati DER podobu TimeStampRequest v relacii s XAdES-T podpisom.
        /// </summary>
        /// <param name="reqPolicy">Zadava sa identifikator TSA politiky v tvare OID napr. 1.2.3.4</param>
        /// <param name="digestAlgUri">Metoda hashu pre vzniknuty requestu podla <a href="http://www.w3.org/2001/04/xmlenc"/> napr. SHA256 =  http://www.w3.org/2001/04/xmlenc#sha256, SHA384 = http://www.w3.org/2001/04/xmldsig-more#sha384, SHA512 = http://www.w3.org/2001/04/xmlenc#sha512  , SHA1 = </param>
        /// <returns>DER podoba TimeStampRequest-u v relacii s XAdES-T podpisom, za predpokladu, ze bol XAdES vytvoreny len s prvkami pre B level.</returns>
        public byte[] GetSignatureTimeStampRequest(string reqPolicy, string digestAlgUri)
        {
            try
            {
                // Request with nonce -1, which disables the nonce check on the response, with the
                // TSA certificate requested and with no extensions.
                return getSignatureTimeStampRequest(
                    reqPolicy,
                    digestAlgUri,
                    -1,
                    true,
                    null);
            }
            catch (Exception ex)
            {
                log("DBulkSignerXadesBp.GetSignatureTimeStampRequest 1: " + ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// Vrati DER podobu TimeStampRequest v relacii s XAdES-T podpisom.
        /// </summary>
        /// <param name="reqPolicy">Zadava sa identifikator pozadovanej TSA politiky v tvare OID napr. 1.2.3.4</param>
        /// <param name="digestAlgUri">Metoda hashu pre vzniknuty requestu podla <a href="http://www.w3.org/2001/04/xmlenc"/> napr. SHA256 =  http://www.w3.org/2001/04/xmlenc#sha256, SHA384 = http://www.w3.org/2001/04/xmldsig-more#sha384, SHA512 = http://www.w3.org/2001/04/xmlenc#sha512  , SHA1 = </param>
        /// <param name="nonce">Nahodne generovane cislo.</param>
        /// <param name="certReq">true - pozaduje sa certifikat TSA v odpovedi</param>
        /// <param name="extensions">null alebo obsah podla <a href="http://tools.ietf.org/html/rfc3161#section-2.2"/> a <a href="http://tools.ietf.org/html/rfc3161#section-3.4"/></param>
        /// <returns>DER podoba TimeStampRequest-u v relacii s XAdES-T podpisom, za predpokladu, ze bol XAdES vytvoreny len s prvkami pre B level.</returns>
        public byte[] GetSignatureTimeStampRequest(string reqPolicy, string digestAlgUri, long nonce, bool certReq, string extensions)
        {
            try
            {
                return getSignatureTimeStampRequest(
                    reqPolicy,
                    digestAlgUri,
                    nonce,
                    certReq,
                    extensions);
            }
            catch (Exception ex)
            {
                log("DBulkSignerXadesBp.GetSignatureTimeStampRequest 3: " + ex.ToString());
                return null;
            }
        }

        public byte[] GetSignatureTimeStampRequest(string reqPolicy, string digestAlgUri, long nonce, bool certReq, Extension[] extensions)
        {
            try
            {
                // serialize array of extensions
                string extensionsSerialized = null;
                if (extensions != null)
                {
                    extensionsSerialized = $"<Extensions xmlns=\"{Tsp.Ext10Ns}\">";
                    foreach (var ext in extensions)
                    {
                        extensionsSerialized += $"<Extension>";
                        extensionsSerialized += $"<ExtnID>{ext.ExtnID}</ExtnID>";
                        extensionsSerialized += $"<Critical>{ext.Critical.ToString()}</Critical>";
                        extensionsSerialized += $"<ExtnValue>{Convert.ToBase64String(ext.ExtnValue)}</ExtnValue>";
                        extensionsSerialized += $"</Extension>";
                    }
                    extensionsSerialized += $"</Extensions>";
                }
                return getSignatureTimeStampRequest(reqPolicy, digestAlgUri, nonce, certReq, extensionsSerialized);
            }
            catch (Exception ex)
            {
                log("DBulkSignerXadesBp.GetSignatureTimeStampRequest 2: " + ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// Vrati DER podobu TimeStampRequest v relacii s XAdES podpisom.
        /// </summary>
        /// <param name="reqPolicy">Zadava sa identifikator pozadovanej TSA politiky v tvare OID napr. 1.2.3.4</param>
        /// <param name="digestAlgUri">Metoda hashu pre vzniknuty requestu podla <a href="http://www.w3.org/2001/04/xmlenc"/> napr. SHA256 =  http://www.w3.org/2001/04/xmlenc#sha256, SHA384 = http://www.w3.org/2001/04/xmldsig-more#sha384, SHA512 = http://www.w3.org/2001/04/xmlenc#sha512  , SHA1 = </param>
        /// <param name="nonce">Nahodne generovane cislo.</param>
        /// <param name="certReq">true - pozaduje sa certifikat TSA v odpovedi</param>
        /// <param name="extensions">null alebo obsah podla <a href="http://tools.ietf.org/html/rfc3161#section-2.2"/> a <a href="http://tools.ietf.org/html/rfc3161#section-3.4"/></param>
        /// <returns>DER podoba TimeStampRequest-u v relacii s XAdES-T podpisom, za predpokladu, ze bol XAdES vytvoreny len s prvkami pre B level.</returns>
        private byte[] getSignatureTimeStampRequest(string reqPolicy, string digestAlgUri, long nonce, bool certReq, string extensions)
        {
            //0. Sanity checks
            if (signatureWithASiCEnvelope == null)
            {
                log("DBulkSignerXadesBp.getSignatureTimeStampRequest 1: Unable to create TS request before succesful Sign operation.");
                return null;
            }

            // 1. Set requested TSA policy
            if (!ConfigReader.SetTsaPolicy(reqPolicy))
            {
                log($"DBulkSignerXadesBp.getSignatureTimeStampRequest 2: Cannot find valid TSA policy for reqPolicy: {(string.IsNullOrWhiteSpace(reqPolicy) ? "<empty>" : reqPolicy)}");
                return null;
            }

            // 2. Set default TimeStampDigestAlg according to requested TSA policy
            if (string.IsNullOrWhiteSpace(digestAlgUri))
            {
                digestAlgUri = ConfigReader.TsaPolicy.DefaultTimeStampDigestAlg;
            }

            // 3. Check algorithm constraints
            this.nonce = nonce;
            Core.DigestAlgs digestAlg;
            // The value is lowered before matching, so both the short names and the URIs are
            // matched without regard to case.
            switch (digestAlgUri.ToLower())
            {
                case "sha1":
                case "sha-1":
                case "sha":
                case "http://www.w3.org/2000/09/xmldsig#sha1":
                    digestAlg = Core.DigestAlgs.SHA1;
                    break;
                case "sha256":
                case "sha-256":
                case "http://www.w3.org/2001/04/xmlenc#sha256":
                    digestAlg = Core.DigestAlgs.SHA256;
                    break;
                case "sha384":
                case "sha-384":
                case "http://www.w3.org/2001/04/xmldsig-more#sha384":
                    digestAlg = Core.DigestAlgs.SHA384;
                    break;
                case "sha512":
                case "sha-512":
                case "http://www.w3.org/2001/04/xmlenc#sha512":
                    digestAlg = Core.DigestAlgs.SHA512;
                    break;
                default:
                    log("DBulkSignerXadesBp.getSignatureTimeStampRequest 3: Unknown digestAlgUri: " + digestAlgUri);
                    return null;
            }
            // The algorithm must appear in the message imprint constraints of the TSA policy. The
            // comparison is made on the canonical URI from Core, so an alias such as "sha-256"
            // passes when the policy lists the xmlenc sha256 URI.
            if (!ConfigReader.TsaPolicy.MessageImprintAlgorithmConstraints.Contains(Core.GetDigestAlgUri(digestAlg)))
            {
                log("DBulkSignerXadesBp.getSignatureTimeStampRequest 3: Specified parameter does not meet with the TSA policy requirements: " + Core.GetDigestAlgUri(digestAlg));
                return null;
            }

            byte[] ret = Tsp.CreateTimeStampRequest(
                getSignatureTimeStampOctetStream(),
                reqPolicy,
                digestAlg,
                nonce,
                certReq,
                extensions == null ? null : Tools.RemoveBOM(extensions),
                out string errMessage);

            if (ret == null)
            {
                log("DBulkSignerXadesBp.getSignatureTimeStampRequest 2: " + errMessage);
                // When creating the request fails, the nonce is reset so that a later response is
                // not checked against a request that was never produced.
                this.nonce = -1;
            }

            return ret;
        }

        public int CreateXAdESBeldebexBpT(byte[] tsResponse, byte[] tsCert)
        {
            return createXAdESBeldebexBpT(tsResponse, tsCert);
        }

        /// <summary>
        /// Z DER podoby TimeStampTokenu vytvori TS pre XAdES B.
        /// </summary>
        /// <param name="tsResponse">DER podoba TimeStampToken-u.</param>
        /// <returns>0 v pripade usepechu </returns>
        private int createXAdESBeldebexBpT(byte[] tsResponse, byte[] tsCert)
        {
            signatureAndTimeStampWithASiCEnvelope = null;
            tokenInfo = null;

            try
            {
                if (tsResponse == null || tsResponse.Length == 0)
                {
                    log("DBulkSignerXadesBp.CreateXAdESBeldebexT 1: tsResponse is null or empty");
                    return 201;
                }
                if (signatureWithASiCEnvelope == null)
                {
                    log("DBulkSignerXadesBp.CreateXAdESBeldebexT 2: EPES signature was not sucessfully signed.");
                    return 202;
                }
                if (addSignatureTimestamp(tsResponse, tsCert))
                {
                    // check nonce if exists
                    if ((nonce > 0) && (tokenInfo.Nonce != nonce))
                    {
                        log("DBulkSignerXadesBp.CreateXAdESBeldebexT 3: nonce from tsRequest is not match with nonce from tsResponse.");
                        signatureAndTimeStampWithASiCEnvelope = null;
                        tokenInfo = null;
                        return 203;
                    }
                    return 0;
                }
                signatureAndTimeStampWithASiCEnvelope = null;
                tokenInfo = null;
                return 204;
            }
            catch (Exception ex)
            {
                log("DBulkSignerXadesBp.CreateXAdESBeldebexT 10: " + ex.ToString());
                return 204;
            }
        }

        /// <summary>
        /// Vrati obsah datoveho suboru v XAdES ASiC-E formate.
        /// </summary>
        /// <returns>Datovy subor v XAdES ASiC-E formate s casovou peciatkou alebo null v pripade chyby.</returns>
        public byte[] GetSignatureAndTimeStampWithASiCEnvelope()
        {
            return signatureAndTimeStampWithASiCEnvelope;
        }

        /// <summary>
        /// Vrati DER podobu TimeStampToken-u v relacii s XAdES-T podpisom.
        /// </summary>
        /// <returns>Casova peciatka DER podoby alebo null v pripade chyby.</returns>
        public byte[] GetSignatureTimeStampToken()
        {
            if (tokenInfo == null)
                return null;
            return tokenInfo.TsToken;
        }

        /// <summary>
        /// Vrati certifikat TSA v BASE64.
        /// </summary>
        /// <returns>Certifikat TSA v BASE64 alebo prazdny retazec, ak nie je k dispozicii.</returns>
        public string GetSignatureTimeStampCert()
        {
            if (tokenInfo == null || tokenInfo.TsCertificate == null || tokenInfo.TsCertificate.Length == 0)
            {
                return "";
            }
            return Convert.ToBase64String(tokenInfo.TsCertificate);
        }

        /// <summary>
        /// Vrati cas podpisania casovou peciatkou v UTC.
        /// </summary>
        /// <returns>Vrati DateTime.MinValue v pripade, ze nedoslo k overeniu casovej peciatky. V opacnom pripade vrati cas v UTC.</returns>
        public DateTime GetSignatureTimeStampTimeUtc()
        {
            if (tokenInfo == null)
                return DateTime.MinValue;
            return tokenInfo.TsTime;
        } // GetSignatureTimeStampTime

        /// <summary>
        /// Vrati identifikaciu Autority casoveho razitka (TSA).
        /// </summary>
        /// <returns>Vrati retazec, ak pouzivana TSA produkuje tento retazec. V opacnom pripade vrati prazdny retazec.</returns>
        public string GetTSAIdentification()
        {
            if (tokenInfo == null)
                return "";
            return tokenInfo.TsaIdentification;
        } // GetTSAIdentification

        /// <summary>
        /// Otvori formular na konfiguraciu HSM.
        /// </summary>
        public void Configure()
        {
            try
            {
                frmEnumCerts form = new frmEnumCerts(null);
                DialogResult dlgRes = form.ShowDialog();

                if (dlgRes == DialogResult.OK)
                {
                    // Configuration is replaced completely and stored before the signer is
                    // initialized, so settings that fail to initialize are stored anyway, and
                    // needsConfiguration stays true.
                    ConfigReader.SignerProperties = new SignerProperties();
                    ConfigReader.SignerProperties.Pkcs11ProviderName = form.ProviderName;
                    ConfigReader.SignerProperties.Pkcs11ProviderLibPath = form.ProviderLib;
                    ConfigReader.SignerProperties.SlotId = form.SlotId;
                    ConfigReader.SignerProperties.SigningCertificate = form.SelectedCertificate;

                    ConfigReader.StoreSigProperties();

                    initializeSigner();
                }
            }
            catch (Exception ex)
            {
                if (lastErrorCode == 0)
                    lastErrorCode = 100;
                log("DBulkSignerXadesBp.Configure 1: " + ex.ToString());
            }
        }

        #region Private metody
        #region Logovanie a pomocne metody
        private void logSign()
        {
            string pomLog = Environment.NewLine;

            if (!isStringNullOrEmpty(hsmDeviceName))
            {
                pomLog += "Device initializated" + Environment.NewLine;
                pomLog += "Signature creation application: DSignerSvrXadesBp" + Environment.NewLine;
                pomLog += "Signature creation device: " + hsmDeviceName + Environment.NewLine;

                if (plugins.Count > 0)
                {
                    pomLog += "Loaded plugins:" + Environment.NewLine;
                    foreach (PluginHostBp ph in plugins)
                    {
                        pomLog += "\ttype: " + ph.TypeName + " version: " + ph.PluginVersion + Environment.NewLine;
                    }
                }
                log(pomLog);
            }

            if (lastErrorCode == 0)
                pomLog = "Result: sign document OK" + Environment.NewLine;
            else
                pomLog = "Result: sign document ERROR" + Environment.NewLine;

            pomLog += "RequestId: " + requestId + Environment.NewLine;
            if (0 != signatureValue.CompareTo(""))
                pomLog += "Signature value: " + signatureValue + Environment.NewLine;
            if (signatureCreatedAt != DateTime.MinValue)
                pomLog += "Signature created at: " + signatureCreatedAt.ToString() + Environment.NewLine;

            pomLog += "Signature policy: " + ConfigReader.SPIdentifier + Environment.NewLine;

            if (certificate != null)
            {
                pomLog += "Certificate issuer: " + certificate.Issuer + Environment.NewLine
                    + "Certificate serial number: " + Core.GetSerialNumberDec(certificate.GetRawCertData()) + Environment.NewLine
                    + "Certificate subject: " + certificate.Subject;
            }
            log(pomLog);
        }

        /// <summary>
        /// Metoda zisti, ci retazec je prazdny, t.j. je null, alebo je tvoreny samymi medzerami
        /// </summary>
        /// <param name="str">retazec, ktory sa kontroluje</param>
        /// <returns>true - retazec je null alebo tvoreny medzerami, false - retazec je zadany</returns>
        private bool isStringNullOrEmpty(string str)
        {
            if (str == null) return true;
            if (str.Trim().Length == 0) return true;
            return false;
        }

        /// <summary>
        /// Metoda zisti, ci pole je prazdne alebo null
        /// </summary>
        /// <param name="arr">pole, ktore sa kontroluje</param>
        /// <returns>true - pole je null alebo prazdne, false - pole je zadane</returns>
        private bool isArrayNullOrEmpty(Array arr)
        {
            if (arr == null)
                return true;
            if (arr.Length == 0)
                return true;
            return false;
        }

        /// <summary>
        /// Logovanie podla stavu podpisovania.
        /// </summary>
        /// <param name="message">Text hlasky</param>
        private void log(string message)
        {
            // Only the last message is kept. Each call overwrites the previous description
            // returned by GetErrorDescription.
            errorDescription = message;
        }
        #endregion

        /// <summary>
        /// Vstupne parametre sme dali na kontrolu a prizapade potreby aj na upravu.
        /// </summary>
        /// <param name="cert">na vstupe DER kodovany certifikat</param>
        /// <param name="signaturePolicyIdentifier">Pokial je signaturePolicyIdentifier==null alebo je prazdny, pouziva sa nastavena defaultna policy na konfiguraciu HSM.</param>
        /// <param name="digestAlgUri">Na vystupe bude nastaveny na defaultny digest Algoritnus v podpise podla zadanej SP.</param>
        /// <returns>0 vsetko OK, inak kod chyby</returns>
        private long testInputParamaters(byte[] cert, string signaturePolicyIdentifier, ref string digestAlgUri)
        {
            lastErrorCode = 0;

            // -----------------PARSOVANIE--------------------------

            // digestAlg musi byt zvaliduj ako Digest algoritmus
            if (!isStringNullOrEmpty(signaturePolicyIdentifier))
            {
                if (!ConfigReader.SetSignaturePolicy(signaturePolicyIdentifier))
                {
                    lastErrorCode = 138;
                    log("DBulkSignerXadesBp.testInputParameters 9.6: - ConfigReader.SetSignaturePolicy()=false, signaturePolicyIdentifier: " + signaturePolicyIdentifier);
                    return lastErrorCode;
                }
                // The policy must be valid at the current local time. Both bounds are inclusive: a
                // moment exactly at SPNotBefore or SPNotAfter is accepted.
                DateTime now = DateTime.Now;
                if (now > ConfigReader.SPNotAfter || now < ConfigReader.SPNotBefore)
                {
                    lastErrorCode = 138;
                    log("DBulkSignerXadesBp.testInputParameters 9.7: - policy is not valid for current DateTime: " + now.ToString()
                        + "\nConfigReader.SPNotAfter: " + ConfigReader.SPNotAfter.ToString()
                        + "\nConfigReader.SPNotBefore: " + ConfigReader.SPNotBefore.ToString());
                    return lastErrorCode;
                }
            }

            // This local time is taken before the remaining checks, so it is set even when a later
            // check fails.
            signingTimeUtc = DateTime.Now;

            // With no digest given, the default comes from the selected policy, or from the
            // no-policy configuration when no policy identifier is given. When neither defines
            // one, the result is 144.
            if (isStringNullOrEmpty(digestAlgUri))
            {
                if (!isStringNullOrEmpty(signaturePolicyIdentifier))
                    digestAlgUri = ConfigReader.SPDefaultDigestAlg;
                else
                    digestAlgUri = ConfigReader.NoSigPolicy.SPDefaultDigestAlg;

                if (string.IsNullOrEmpty(digestAlgUri))
                {
                    //vrat chybu pretoze uz nemam z czoho zobrat
                    lastErrorCode = 144;
                    log("DSignerSvrCades.testInputParameters 9.8: - DefaultDigestAlg is not defined");
                    return lastErrorCode;
                }
            }

            // cert musi byt base64 string v ketom je cert ulozeny && certifikat nesmie byt exspirovany
            if (isArrayNullOrEmpty(cert))
            {
                lastErrorCode = 115;
                log("DBulkSignerXadesBp.testInputParameters 9: - incorrect input parameter: Certificate");
                return lastErrorCode;
            }

            if (loadCertificate(cert) != 0)
                return lastErrorCode;

            if (testCertificate() != 0)
                return lastErrorCode;

            // objects musi byt zvalidovana ze sa nepokazi pri preparsovani insertu do raw xml-ka
            if (objects == null)
            {
                log("DBulkSignerXadesBp.testInputParameters 110: nothing to sign.");
                lastErrorCode = 128;
                return lastErrorCode;
            }

            if (objects.Count == 0)
            {
                log("DBulkSignerXadesBp.testInputParameters 10: nothing to sign.");
                lastErrorCode = 128;
                return lastErrorCode;
            }


            // signatureId povinne, string, nesmie obsahovat medzery, niekedy sa pouziva ako predpona pre dalsi string, musime testnut aj ci je jedinecny
            if (isStringNullOrEmpty(signatureId))
            {
                log("DBulkSignerXadesBp.testInputParameters 11: signatureId cannot be empty.");
                lastErrorCode = 129;
                return lastErrorCode;
            }

            // The first character must be a letter or underscore, followed by letters, digits,
            // '.', '-' or '_'. This keeps the id usable as an XML Id and as a prefix for the
            // derived ids.
            Regex rxSignatureId = new Regex(@"^([a-zA-Z_][a-zA-Z0-9.\-_]*)$");

            if (!rxSignatureId.IsMatch(signatureId))
            {
                log("DBulkSignerXadesBp.testInputParameters 12: signatureId=" + signatureId + " has some invalid characters. Allowed regex characters are ^([a-zA-Z_][a-zA-Z0-9.\\-_]*)$");
                lastErrorCode = 130;
                return lastErrorCode;
            }

            // The comparison ignores case, so "Doc" as an objectId conflicts with "doc" as
            // signatureId.
            foreach (object oi in objectIds)
            {
                if (((string)oi).ToLower() == signatureId.ToLower())
                {
                    log("DBulkSignerXadesBp.testInputParameters 13: signatureId is not unique for objectId's. signatureId: " + signatureId);
                    lastErrorCode = 131;
                    return lastErrorCode;
                }
            }

            if (isStringNullOrEmpty(digestAlgUri))
            {
                log("DBulkSignerXadesBp.testInputParameters 14: Null digestAlgUri: " + digestAlgUri);
                lastErrorCode = 127;
                return lastErrorCode;
            }

            if (!Core.GetDigestAlg(digestAlgUri, out digestAlg))
            {
                log("DBulkSignerXadesBp.testInputParameters 15: Unknown digestAlgUri: " + digestAlgUri);
                lastErrorCode = 127;
                return lastErrorCode;
            }

            // Algorithm and key length constraints are enforced only when a policy identifier is
            // given. Signing without a policy skips these checks.
            if (!isStringNullOrEmpty(signaturePolicyIdentifier))
            {
                string algUri = Core.GetDigestAlgUri(digestAlg);
                if (!ConfigReader.CheckAlgorithmConstraints(algUri))
                {
                    log("DSignerSvrCades.testInputParameters 15: Invalid digest algorithm (" + algUri + ") for specified signature policy.");
                    lastErrorCode = 142;
                    return lastErrorCode;
                }

                string sigAlgUri = Core.GetSignatureAlgUri(digestAlg);
                int certKeyLen = Core.GetAlgorithmKeyLength(cert);
                if (!ConfigReader.CheckAlgorithmConstraints(sigAlgUri, certKeyLen))
                {
                    log("DSignerSvrCades.testInputParameters 17: Invalid signature algorithm (" + sigAlgUri + ") or key length (" + certKeyLen + ") for specified signature policy.");
                    lastErrorCode = 143;
                    return lastErrorCode;
                }
            }

            // Ids derived from signatureId, for example "Sig1" gives "Sig1SignatureValue",
            // "Sig1KeyInfo" and "ReferenceSig1KeyInfo". An objectId equal to any of these values,
            // or to another objectId, is refused with 132, which keeps Id attributes in the
            // signature unique.
            idsHT = new Hashtable();

            idsHT.Add("SignatureId", signatureId);
            idsHT.Add("SignatureValue", signatureId + "SignatureValue");
            idsHT.Add("KeyInfo", signatureId + "KeyInfo");
            idsHT.Add("ReferenceKeyInfo", "Reference" + signatureId + "KeyInfo");
            idsHT.Add("SignedProperties", signatureId + "SignedProperties");
            idsHT.Add("ReferenceSignedProperties", "Reference" + signatureId + "SignedProperties");
            idsHT.Add("SignatureProperties", signatureId + "SignatureProperties");
            idsHT.Add("ReferenceSignatureProperties", "Reference" + signatureId + "SignatureProperties");
            foreach (string oi in objectIds)
            {
                if (!idsHT.ContainsValue(oi))
                {
                    idsHT.Add(oi, oi);
                }
                else
                {
                    log("DBulkSignerXadesBp.testInputParameters: Ambiguous objectId: " + oi);
                    lastErrorCode = 132;
                    return lastErrorCode;
                }
            }
            return lastErrorCode;
        }

        private void checkIds(string signature)
        {
            Hashtable IDs = new Hashtable();
            System.Xml.XmlTextReader xml = new System.Xml.XmlTextReader(new StringReader(signature));
            while (xml.Read())
            {
                if (xml.NodeType == System.Xml.XmlNodeType.Element)
                {
                    if ((xml.NamespaceURI == asicNS) || (xml.NamespaceURI == dsNS) ||
                        (xml.NamespaceURI == xadesNS) || (xml.NamespaceURI == xzepNS))
                    {
                        string Id = xml.GetAttribute("Id");
                        if (Id != null)
                            if (IDs.ContainsKey(Id))
                            {
                                lastErrorCode = 134;
                                log("DBulkSignerXadesBp.checkIds: not all ids are unique: " + Id);
                                continue;
                            }
                            else IDs.Add(Id, Id);
                    }
                }
            }
        }

        #region testing supporting methods

        /// <summary>
        /// Metoda na validaciu URI
        /// </summary>
        /// <param name="sourceURI">testovane URI</param>
        /// <returns>vysledok testu, true - URI je platne, false - URI je neplatne</returns>
        private bool uriValidation(string sourceURI)
        {
            try { Uri validUri = new Uri(sourceURI); return true; }
            catch (System.UriFormatException) { return false; }
        }

        /// <summary>
        /// Metoda na nacitanie certifikatu
        /// </summary>
        /// <param name="cert">DER kodovany certifikat</param>
        /// <returns>0 - vsetko OK, 108 nepodarilo sa nacitat certifikat</returns>
        private long loadCertificate(byte[] cert)
        {
            lastErrorCode = 0;
            try
            {
                certificate = new X509Certificate(cert);
            }
            catch (Exception ex)
            {
                lastErrorCode = 108;
                log("DSignerSvrXML.loadCertificate 1: " + ex.ToString());
            }
            return lastErrorCode;
        }

        /// <summary>
        /// Metoda na kontrolu platnosti certifikatu 
        /// </summary>
        /// <returns>0 - vsetko OK, 124 certifikat nie je platny</returns>
        private long testCertificate()
        {
            lastErrorCode = 0;
            try
            {
                X509Certificate2 certEx = new X509Certificate2(certificate.GetRawCertData());
                DateTime notBefore = certEx.NotBefore;
                DateTime notAfter = certEx.NotAfter;
                // Validity is compared with the local time at the moment of the check. A
                // certificate that cannot be parsed is also reported as 124.
                if (notBefore > DateTime.Now || notAfter < DateTime.Now)
                {
                    lastErrorCode = 124;
                }
            }
            catch (Exception ex)
            {
                lastErrorCode = 124;
                log("DBulkSignerXadesBp.testCertificate 1: " + ex.ToString());
            }
            return lastErrorCode;
        }
        #endregion

        #region Podpisovacie privatne metody
        /// <summary>
        /// Metoda zisti, či existuje plugin pre spracovanie daného objektu. 
        /// V prípade, že je plugin pre objekt nájdený, metóda vráti true, 
        /// a v parametri ph je vrátený odkaz na daný plugin.
        /// </summary>
        /// <param name="objTypeName">Reťazec popisujúci typ objektu</param>
        /// <param name="ph">Out parameter, v ktorom je pri nájdení pluginu vrátený odkaz na daný plugin</param>
        /// <returns>Metóda vráti true, pokiaľ plugin pre objekt daného typu existuje, v opačnom prípade vráti false</returns>
        private bool getPluginByObjectType(string objTypeName, out PluginHostBp ph)
        {
            foreach (PluginHostBp pi in plugins)
            {
                if (pi.TypeName == objTypeName)
                {
                    ph = pi;
                    return true;
                }
            }
            ph = null;
            return false;
        }

        /// <summary>
        /// Metoda, ktora vytvori a podpise XAdES podpis a ulozi ho do ASiC kontajnera.
        /// </summary>
        /// <returns>0 ak vsetko prebehlo korektne</returns>
        private int buildXades()
        {
            try
            {

                // Vytvorenie KeyInfo
                string keyInfo = createKeyInfo();

                // Vytvorenie SignedProperties - data, ktore su neskor podpisovane
                string signedProps = createSignedProperties();

                // Vytvorenie ds:SignatureProperties - data, ktore su neskor podpisovane
                string signatureProperies = createSignatureProperties();

                // Vytvorenie SignedInfo - data, ktore su neskor podpisovane
                string signedInfo = createSignedInfo(signedProps, keyInfo, signatureProperies);
                if (signedInfo == "")
                {
                    log("DBulkSignerXadesBp.buildXades 0: SignedInfo = \"\"");
                    lastErrorCode = 134;
                    return lastErrorCode;
                }

                // The bytes sent to the HSM are the canonical form of SignedInfo, not the raw
                // string. The verification below uses the same siBlob, so both the signature and
                // the check cover exactly these bytes.
                Stream isSignedInfo = Core.Canonicalize(signedInfo);
                byte[] siBlob = new byte[isSignedInfo.Length];
                isSignedInfo.Read(siBlob, 0, siBlob.Length);
                isSignedInfo.Close();

                string em;
                int ecode = 0;
                // The digest is computed locally and then wrapped by Core.PrepareDigest before it
                // reaches the HSM, so SignHash receives a prepared hash rather than the data. The
                // public key is passed so the HSM side can select the matching private key.
                byte[] hashPSBlob = Core.PrepareDigest(Core.ComputeDigest(siBlob, digestAlg), digestAlg);
                byte[] spubkeyblob = certificate.GetPublicKey();


                //--------------- VOLANIE HSM SIGN ------------------                
                byte[] dynamicSignatureValue = null;
                int res = signer.SignHash(spubkeyblob, hashPSBlob, out dynamicSignatureValue);
                if ((res != 0) || (dynamicSignatureValue == null))
                {
                    log(signer.ErrorMessage);
                    lastErrorCode = res;
                    signatureCreatedAt = DateTime.MinValue;
                    return lastErrorCode;
                }
                signatureValue = Convert.ToBase64String(dynamicSignatureValue);
                signatureCreatedAt = DateTime.Now;
                //----------------------------------------------------

                // Overenie validity podpisu - pre istotu
                if (!Core.VerifySign(certificate.GetRawCertData(), dynamicSignatureValue, siBlob, digestAlg, out em, out ecode))
                {
                    if (ecode == 0)
                    {
                        ecode = 119;
                        em = "DBulkSignerXadesBp.buildXades 10: Verification failed";
                    }

                    log(em);
                    lastErrorCode = ecode;
                    return lastErrorCode;
                }

                // Vytvorenie vyslednej vety (kompletny XAdES obalujuci podpisane objekty
                string signature = createSignature(keyInfo, signedProps, signedInfo, Core.FormatBase64(dynamicSignatureValue), signatureProperies);
                signatureWithASiCEnvelope = createASiC(signature);
                // checkIds runs after the container is already stored. A duplicate Id only sets
                // lastErrorCode to 134, so Sign reports an error while
                // GetSignatureWithASiCEnvelope still returns the built container.
                checkIds(signature);
            }
            catch (Exception ex)
            {
                log("DBulkSignerXadesBp.buildXades 100: exception: " + ex.ToString());
                lastErrorCode = 106;
                return lastErrorCode;
            }

            return lastErrorCode;
        }

        private int processData()
        {
            lastErrorCode = 0;

            signedFiles.Clear();
            odfFileEntries = new List<OdfManifest.FileEntry>();
            dsReferences.Clear();
            xadesDof.Clear();
            // The DataObjectFormat entries for KeyInfo and SignatureProperties always come first,
            // ahead of the plugin formats. Building them needs idsHT, so testInputParamaters must
            // have run before this method.
            xadesDof.Add(createKeyInfoDof());
            xadesDof.Add(createSignaturePropertiesDof());

            foreach (object o in objects)
            {
                PluginHostBp ph = null;
                if (getPluginByObjectType(o.GetType().ToString(), out ph))
                {
                    // SetData receives digestAlg, which testInputParamaters set. The plugin then
                    // produces its ds:Reference strings with that algorithm, which keeps them
                    // consistent with the other references.
                    if (ph.SetData(o, digestAlg))
                    {
                        signedFiles.Add(new KeyValuePair<string, byte[]>(ph.GetObjectId(o), ph.GetObjectData()));

                        foreach (string s in ph.GetDSRefernces())
                            dsReferences.Add(s);
                        foreach (string s in ph.GetXadesDataObjectFormats())
                            xadesDof.Add(s);

                        // pridanie do manifestu
                        odfFileEntries.Add(new OdfManifest.FileEntry(ph.GetObjectId(o), null, ph.GetMimeType(), null));
                    }
                    else
                    {
                        // The first object a plugin rejects stops the whole batch with code 134.
                        // Partial results for the object remain in signedFiles and dsReferences
                        // until the next call clears them.
                        log("DBulkSignerXadesBp.processData 5: SetData error for object: " + o.GetType().ToString() + ", objectId: " + ph.GetObjectId(o) + ". Description: " + ph.ErrorMessage);
                        lastErrorCode = 134;
                        return lastErrorCode;
                    }
                }
                else
                {
                    // This case arises only when the list of objects contains a type for which no
                    // plugin matches; AddObject already refuses such types with 133.
                    log("processData 10: Unknown object: " + o.GetType().ToString());
                    lastErrorCode = 135;
                    return lastErrorCode;
                }
            }


            return lastErrorCode;
        }

        /// <summary>
        /// Metoda nacita XAdES podpis ulozeny v ASiC a vytvori prud oktetov
        /// z kanonikalizovaneho elementu ds:SignatureValue, ktory sa pouziva pri casovej peciatke
        /// (RFC3161 Time-Stamp Protocol).
        /// </summary>
        /// <returns>Prud octetov pre pripravu casovej peciatky alebo null v pripade chyby</returns>
        private byte[] getSignatureTimeStampOctetStream()
        {
            // Normalization of the reader is turned on so that line endings and attribute values
            // are read the same way each time the stored signature text is parsed.
            XmlTextReader xr = new XmlTextReader(xadesSignatures, XmlNodeType.Element, null);
            xr.Normalization = true;

            XmlDocument signedDoc = new XmlDocument();
            signedDoc.Load(xr);
            xr.Close();

            // nacitaj namespace manager z podpisaneho dokumentu
            XmlNamespaceManager nsmgr = new XmlNamespaceManager(signedDoc.NameTable);
            nsmgr.AddNamespace("xades", xadesNS);
            nsmgr.AddNamespace("ds", dsNS);
            nsmgr.AddNamespace("xzep", xzepNS);
            nsmgr.AddNamespace("asic", asicNS);

            // The path is absolute and expects ds:Signature directly under the asic root. A
            // missing SignatureValue returns null, and a canonicalization failure also returns
            // null.
            XmlNode node = signedDoc.SelectSingleNode("/asic:XAdESSignatures/ds:Signature/ds:SignatureValue", nsmgr);
            if (node == null)
                return null;

            try
            {
                MemoryStream outStream = (MemoryStream)canonicalize(beforeCanonicalize(node));
                return outStream.ToArray();
            }
            catch
            {
                return null;
            }
        }

        // V tejto metode sa prenesu globalne namespaces z nadradenych elementov
        // do konkretneho canonicalizovaneho elementu
        // <see cref="http://www.w3.org/TR/xmldsig-core/#sec-CanonicalizationMethod"/>
        // <see cref="http://www.ietf.org/rfc/rfc3275.txt"/>
        private XmlDocument beforeCanonicalize(XmlNode inputNode)
        {
            Hashtable globalNamespaces = new Hashtable();
            Hashtable appliedNamespaces = new Hashtable();

            XmlNode node = inputNode;
            string xmlnsStr;

            XmlTextReader xr = new XmlTextReader(node.OuterXml, XmlNodeType.Element, null);
            xr.Normalization = true;

            XmlDocument outDoc = new XmlDocument();
            outDoc.PreserveWhitespace = true;
            outDoc.Load(xr);

            // The first pass records the namespace of every ancestor element under its prefix. The
            // nearest ancestor wins because an entry that already exists is not overwritten.
            while ((node.ParentNode != null) && (node.ParentNode.NodeType != XmlNodeType.Document))
            {
                node = node.ParentNode;
                if (node.Prefix.Length == 0)
                    xmlnsStr = "xmlns";
                else
                    xmlnsStr = "xmlns:" + node.Prefix;
                if (!globalNamespaces.Contains(xmlnsStr))
                {
                    globalNamespaces.Add(xmlnsStr, node.NamespaceURI);
                }
            }

            XmlParserContext context = new XmlParserContext(null, null, null, XmlSpace.Preserve);
            xr = new XmlTextReader(outDoc.DocumentElement.OuterXml, XmlNodeType.Element, context);

            // For each element in the copy whose namespace is not already declared on the root,
            // the declaration from an ancestor is added to the root, but only when the prefix maps
            // to the same URI.
            while (xr.Read())
            {
                if (xr.NodeType == XmlNodeType.Element)
                {
                    bool add = true;
                    for (int i = 0; ((i < outDoc.DocumentElement.Attributes.Count) && (add)); i++)
                    {
                        if (outDoc.DocumentElement.Attributes[i].Value == xr.NamespaceURI)
                            add = false;
                    }
                    if (add && (xr.NamespaceURI.Length != 0))
                    {
                        if (xr.Prefix.Length == 0)
                            xmlnsStr = "xmlns";
                        else
                            xmlnsStr = "xmlns:" + xr.Prefix;
                        if (globalNamespaces.Contains(xmlnsStr) && ((string)globalNamespaces[xmlnsStr] == xr.NamespaceURI))
                        {
                            XmlAttribute xa = outDoc.CreateAttribute(xmlnsStr);
                            xa.Value = xr.NamespaceURI;
                            outDoc.DocumentElement.Attributes.Append(xa);
                        }
                    }
                }
            }
            xr.Close();

            node = outDoc.DocumentElement;
            if (node.Attributes != null)
            {
                foreach (XmlAttribute xa in node.Attributes)
                {
                    if (xa.Name.StartsWith("xmlns"))
                        if (!appliedNamespaces.Contains(xa.Name))
                        {
                            appliedNamespaces.Add(xa.Name, xa.Value);
                        }
                }
            }

            globalNamespaces.Clear();

            // The second pass copies every xmlns attribute found on the ancestors that is not yet
            // on the root. The nearest ancestor wins again, so inclusive c14n sees the full
            // inherited namespace context.
            node = inputNode;
            while (node.ParentNode != null)
            {
                node = node.ParentNode;
                if (node.Attributes != null)
                {
                    foreach (XmlAttribute xa in node.Attributes)
                    {
                        if (xa.Name.StartsWith("xmlns"))
                            if (!appliedNamespaces.Contains(xa.Name) && !globalNamespaces.Contains(xa.Name))
                            {
                                globalNamespaces.Add(xa.Name, xa.Value);
                            }
                    }
                }
            }

            foreach (string key in globalNamespaces.Keys)
            {
                XmlAttribute xa = outDoc.CreateAttribute(key);
                xa.Value = (string)globalNamespaces[key];
                outDoc.DocumentElement.Attributes.Append(xa);
            }
            return outDoc;
        }

        private Stream canonicalize(XmlDocument xml)
        {
            // The argument false selects canonicalization without comments.
            System.Security.Cryptography.Xml.XmlDsigC14NTransform transform = new System.Security.Cryptography.Xml.XmlDsigC14NTransform(false);

            transform.LoadInput(xml);
            return (Stream)transform.GetOutput();
        }

        /// <summary>
        /// Pripojenie casovej peciatky na vytvoreny podpis v tvare XAdES-BES
        /// </summary>
        /// <param name="tsToken">DER kodovana casova peciatka</param>
        /// <returns>true ak sa podarilo pripojit peciatku, false v opacnom pripade</returns>
        private bool addSignatureTimestamp(byte[] tsToken, byte[] tsCert)
        {
            string extendedAsic = null;
            try
            {
                if (string.IsNullOrWhiteSpace(xadesSignatures))
                {
                    throw new Exception("signature is null or empty");
                }

                string es;
                tokenInfo = Tsp.GetTimeStampTokenInfo(tsToken, tsCert, out es);
                if (tokenInfo == null)
                {
                    throw new Exception(es);
                }

                // Validate received TsToken
                if (!Tsp.ValidateTimeStampToken(tokenInfo.TsToken, out es))
                {
                    throw new Exception(es);
                }

                // Set TSA policy according to OID in the TsToken
                if (!ConfigReader.SetTsaPolicy(tokenInfo.TsaPolicy))
                {
                    throw new Exception("unknown token tsa policy '" + tokenInfo.TsaPolicy + "'.");
                }

                // compute the actual message imprint the TSP token ought to have
                string actualMessageImprint =
                    Convert.ToBase64String(
                        Core.ComputeDigest(
                            getSignatureTimeStampOctetStream(),
                            tokenInfo.MessageImprintDigestAlg));

                // test hash algorithm
                if (!ConfigReader.TsaPolicy.MessageImprintAlgorithmConstraints.Contains(Core.GetDigestAlgUri(tokenInfo.MessageImprintDigestAlg)))
                {
                    throw new Exception($"unsupported hash algorithm '{Core.GetDigestAlgUri(tokenInfo.MessageImprintDigestAlg)}' by time stamp signature policy '{tokenInfo.TsaPolicy}'.");
                }

                // compare computed message imprint with that stored in TsToken
                string expectedMessageImprint = Convert.ToBase64String(tokenInfo.MessageImprint);
                if (actualMessageImprint != expectedMessageImprint)
                {
                    throw new Exception($"different hash value='{actualMessageImprint}' != '{expectedMessageImprint}'.");
                }

                // The token is embedded only after parsing, validation, the policy check, the
                // algorithm check and the imprint match have all passed. Any failure clears
                // tokenInfo and leaves the timestamped container unset.
                extendedAsic = extendEPES2T(tokenInfo.TsToken);

                signatureAndTimeStampWithASiCEnvelope = createASiC(extendedAsic);
                return true;
            }
            catch (Exception ex)
            {
                log("DBulkSignerXadesBp.AddSignatureTimestamp: " + ex.Message);
                tokenInfo = null;
                return false;
            }
        }

        private string extendEPES2T(byte[] tsToken)
        {
            XmlTextReader xr = new XmlTextReader(xadesSignatures, XmlNodeType.Element, null);
            xr.Normalization = true;

            XmlDocument signedDoc = new XmlDocument();
            signedDoc.Load(xr);
            xr.Close();

            // nacitaj namespace manager z podpisaneho dokumentu
            XmlNamespaceManager nsmgr = new XmlNamespaceManager(signedDoc.NameTable);
            nsmgr.AddNamespace("xades", xadesNS);
            nsmgr.AddNamespace("ds", dsNS);

            // Unsigned properties are appended inside the existing QualifyingProperties and reuse
            // the prefix that element already declares for the XAdES namespace, so no new
            // namespace declaration is needed.
            XmlNode node = signedDoc.SelectSingleNode("/.//xades:QualifyingProperties", nsmgr);
            string prefix = signedDoc.SelectSingleNode(".//xades:QualifyingProperties", nsmgr).GetPrefixOfNamespace(xadesNS);

            XmlNode timestampNode = createUnsignedProperties(signedDoc, prefix, tsToken);
            node.AppendChild(timestampNode);

            // Only the inner XML of the root is returned; createASiC then wraps it in a new asic
            // root.
            return signedDoc.DocumentElement.InnerXml;
        }

        private XmlNode createUnsignedProperties(XmlDocument xmlDoc, string prefix, byte[] tsToken)
        {
            XmlElement unsignedProperties = xmlDoc.CreateElement(prefix, "UnsignedProperties", xadesNS);
            XmlElement unsignedSignatureProperties = xmlDoc.CreateElement(prefix, "UnsignedSignatureProperties", xadesNS);

            XmlElement signatureTimeStamp = xmlDoc.CreateElement(prefix, "SignatureTimeStamp", xadesNS);
            // The Id follows the same pattern as the other ids, for example "Sig1" gives
            // "Sig1SignatureTimeStamp". checkIds is not run on the extended signature.
            signatureTimeStamp.SetAttribute("Id", signatureId + "SignatureTimeStamp");
            XmlElement encapsulatedTimeStamp = xmlDoc.CreateElement(prefix, "EncapsulatedTimeStamp", xadesNS);
            XmlText encapsulatedTimeStampText = xmlDoc.CreateTextNode(Convert.ToBase64String(tsToken));
            encapsulatedTimeStamp.AppendChild(encapsulatedTimeStampText);
            signatureTimeStamp.AppendChild(encapsulatedTimeStamp);

            unsignedSignatureProperties.AppendChild(signatureTimeStamp);
            unsignedProperties.AppendChild(unsignedSignatureProperties);

            return unsignedProperties;
        }

        /// <summary>
        /// Vytvorenie KeyInfo
        /// </summary>
        /// <returns></returns>
        private string createKeyInfo()
        {
            StringWriter sw = new StringWriter();
            XmlTextWriter xw = new XmlTextWriter(sw);

            xw.WriteStartElement("ds:KeyInfo");
            xw.WriteAttributeString("Id", (string)idsHT["KeyInfo"]);
            xw.WriteAttributeString("xmlns:ds", dsNS);
            xw.WriteAttributeString("xmlns:asic", asicNS);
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

        private string createKeyInfoDof()
        {
            StringWriter sw = new StringWriter();
            XmlTextWriter xw = new XmlTextWriter(sw);

            xw.WriteStartElement("xades:DataObjectFormat");
            xw.WriteAttributeString("ObjectReference", "#" + ((string)idsHT["ReferenceKeyInfo"]));
            xw.WriteElementString("xades:MimeType", "application/xml");
            xw.WriteEndElement();
            xw.Close();

            return sw.ToString();
        }

        /// <summary>
        /// Vytvorenie SignedInfo - data, ktore su neskor podpisovane
        /// </summary>
        /// <param name="signedProperties">ds:SignedProperties</param>
        /// <param name="keyInfo">ds:KeyInfo</param>
        /// <param name="signatureProperies">ds:SignatureProperties</param>
        /// <returns></returns>
        private string createSignedInfo(string signedProperties, string keyInfo, string signatureProperies)
        {
            // Reference order inside SignedInfo: SignedProperties first, then the plugin
            // references, then SignatureProperties, then KeyInfo. The signature value covers this
            // order, and each DigestValue is taken over the canonical form of the matching
            // fragment.
            string signedInfo =
                "<ds:SignedInfo xmlns:ds=\"" + dsNS + "\"" + " " +
                "xmlns:asic=\"" + asicNS + "\"" + ">";

            // Inclusive canonicalization (REC-xml-c14n-20010315) is used both for SignedInfo and
            // in each reference transform. The namespace declarations written on each fragment
            // therefore form part of what is digested.
            signedInfo += "<ds:CanonicalizationMethod Algorithm=\"http://www.w3.org/TR/2001/REC-xml-c14n-20010315\" />";
            signatureAlgUri = Core.GetSignatureAlgUri(digestAlg);
            signedInfo += "<ds:SignatureMethod Algorithm=\"" + signatureAlgUri + "\" />";

            signedInfo +=
                "<ds:Reference Id=\"" + idsHT["ReferenceSignedProperties"] + "\"" +
                " Type=\"http://uri.etsi.org/01903#SignedProperties\"" +
                " URI=\"#" + idsHT["SignedProperties"] + "\">";
            signedInfo += "<ds:Transforms><ds:Transform Algorithm=\"http://www.w3.org/TR/2001/REC-xml-c14n-20010315\" /></ds:Transforms>";
            signedInfo += "<ds:DigestMethod Algorithm=\"" + Core.GetDigestAlgUri(digestAlg) + "\" />" +
                "<ds:DigestValue>" + Core.ComputeDigest(Core.Canonicalize(signedProperties), digestAlg) + "</ds:DigestValue>";
            signedInfo += "</ds:Reference>";

            foreach (string s in dsReferences)
            {
                signedInfo += s;
            }

            signedInfo +=
                "<ds:Reference Id=\"" + idsHT["ReferenceSignatureProperties"] + "\"" +
                " Type=\"http://www.w3.org/2000/09/xmldsig#SignatureProperties\"" +
                " URI=\"#" + idsHT["SignatureProperties"] + "\">";
            signedInfo += "<ds:Transforms><ds:Transform Algorithm=\"http://www.w3.org/TR/2001/REC-xml-c14n-20010315\" /></ds:Transforms>";
            signedInfo += "<ds:DigestMethod Algorithm=\"" + Core.GetDigestAlgUri(digestAlg) + "\" />" +
                "<ds:DigestValue>" + Core.ComputeDigest(Core.Canonicalize(signatureProperies), digestAlg) + "</ds:DigestValue>";
            signedInfo += "</ds:Reference>";

            signedInfo +=
                "<ds:Reference Id=\"" + idsHT["ReferenceKeyInfo"] + "\"" +
                " Type=\"http://www.w3.org/2000/09/xmldsig#Object\"" +
                " URI=\"#" + idsHT["KeyInfo"] + "\">";
            signedInfo += "<ds:Transforms><ds:Transform Algorithm=\"http://www.w3.org/TR/2001/REC-xml-c14n-20010315\" /></ds:Transforms>";
            signedInfo += "<ds:DigestMethod Algorithm=\"" + Core.GetDigestAlgUri(digestAlg) + "\" />" +
                "<ds:DigestValue>" + Core.ComputeDigest(Core.Canonicalize(keyInfo), digestAlg) + "</ds:DigestValue>";
            signedInfo += "</ds:Reference>";

            signedInfo += "</ds:SignedInfo>";

            return signedInfo;
        }

        /// <summary>
        /// Vytvorenie obsahu vysledneho elementu QualifyingProperties
        /// </summary>
        /// <param name="signedProperties">ds:SignedProperties</param>
        /// <returns></returns>
        private string createQualifyingPropertiesObject(string signedProperties)
        {
            // Target points to the Signature Id, which ties the qualifying properties to this
            // signature.
            string ret = "<ds:Object>";

            ret += "<xades:QualifyingProperties xmlns:xades=\"" + xadesNS + "\" Target=\"#" + signatureId + "\">";
            ret += signedProperties;
            ret += "</xades:QualifyingProperties>";

            ret += "</ds:Object>";

            return ret;
        }

        /// <summary>
        /// Vytvorenie SignedProperties - data, ktore su neskor podpisovane
        /// </summary>
        /// <returns>Vrati xml string SignedProperties.</returns>
        private string createSignedProperties()
        {
            string signedProperties =
                "<xades:SignedProperties Id=\"" + idsHT["SignedProperties"] + "\"" +
                " xmlns:ds=\"" + dsNS + "\"" +
                " xmlns:asic=\"" + asicNS + "\"" +
                " xmlns:xades=\"" + xadesNS + "\"" + ">";
            signedProperties += "<xades:SignedSignatureProperties>";
            // SigningTime uses the local time taken in testInputParamaters, written with its UTC
            // offset through the zzz specifier, for example 2XXX-XX-XXT10:15:00+01:00.
            signedProperties += "<xades:SigningTime>" + signingTimeUtc.ToString("yyyy'-'MM'-'ddTHH':'mm':'sszzz") + "</xades:SigningTime>";
            signedProperties += "<xades:SigningCertificate><xades:Cert>";
            signedProperties += "<xades:CertDigest>";
            signedProperties += "<ds:DigestMethod Algorithm=\"" + digestAlgUri + "\"/>";
            signedProperties += "<ds:DigestValue>" + Core.FormatBase64(Core.ComputeDigest(certificate.GetRawCertData(), digestAlg)) + "</ds:DigestValue>";
            signedProperties += "</xades:CertDigest>";
            signedProperties += "<xades:IssuerSerial>";
            signedProperties += "<ds:X509IssuerName>" + System.Security.SecurityElement.Escape(certificate.Issuer) + "</ds:X509IssuerName>";
            signedProperties += "<ds:X509SerialNumber>" + Core.GetSerialNumberDec(certificate.GetRawCertData()) + "</ds:X509SerialNumber>";
            signedProperties += "</xades:IssuerSerial>";
            signedProperties += "</xades:Cert></xades:SigningCertificate>"; // #signing_certificate
            // When ConfigReader.SPIdentifier is an empty string, no SignaturePolicyIdentifier
            // element is written, so the signature carries no policy.
            if (ConfigReader.SPIdentifier != "")
            {
                signedProperties += "<xades:SignaturePolicyIdentifier><xades:SignaturePolicyId>";
                signedProperties += "<xades:SigPolicyId><xades:Identifier>" + ConfigReader.SPIdentifier + "</xades:Identifier></xades:SigPolicyId>";
                string spDigAlgUri;
                // The policy hash may use a different algorithm than the signature. ConfigReader
                // returns the algorithm it actually used in spDigAlgUri, and that value is written
                // in place of the requested one.
                string spHashValue = ConfigReader.GetSPDigestValue(Core.GetDigestAlgUri(digestAlg), out spDigAlgUri);
                signedProperties += "<xades:SigPolicyHash><ds:DigestMethod Algorithm=\"" + spDigAlgUri + "\" />" + "<ds:DigestValue>" + Core.FormatBase64(spHashValue) + "</ds:DigestValue></xades:SigPolicyHash>";
                signedProperties += "</xades:SignaturePolicyId></xades:SignaturePolicyIdentifier>";
            }
            signedProperties += "</xades:SignedSignatureProperties>";
            signedProperties += "<xades:SignedDataObjectProperties>";
            foreach (string s in xadesDof)
                signedProperties += s;
            signedProperties += "</xades:SignedDataObjectProperties>";
            signedProperties += "</xades:SignedProperties>";


            return signedProperties;
        }

        /// <summary>
        /// Vytvorenie SignatureProperties 
        /// </summary>
        /// <returns></returns>
        private string createSignatureProperties()
        {
            string signatureProperties = "";


            signatureProperties =
                "<ds:SignatureProperties Id=\"" + idsHT["SignatureProperties"] + "\"" +
                " xmlns:ds=\"" + dsNS + "\"" +
                " xmlns:xzep=\"" + xzepNS + "\"" +
                " xmlns:asic=\"" + asicNS + "\"" + ">";
            // Both SignatureProperty elements target the Signature Id. The product list contains
            // this assembly and every loaded plugin together with their versions.
            signatureProperties += "<ds:SignatureProperty Target=\"#" + signatureId + "\">";
            signatureProperties += "<xzep:SignatureVersion>" + xzepNS + "</xzep:SignatureVersion>";
            signatureProperties += "</ds:SignatureProperty>";
            signatureProperties += "<ds:SignatureProperty Target=\"#" + signatureId + "\">";
            signatureProperties += "<xzep:ProductInfos>";

            // vlastny produkt
            signatureProperties += "<xzep:ProductInfo>";
            signatureProperties += "<xzep:ProductName>" + typeof(DBulkSignerXadesBp).FullName + "</xzep:ProductName>";
            signatureProperties += "<xzep:ProductVersion>" + Assembly.GetExecutingAssembly().GetName().Version.ToString() + "</xzep:ProductVersion>";
            signatureProperties += "</xzep:ProductInfo>";

            foreach (PluginHostBp ph in plugins)
            {
                signatureProperties += "<xzep:ProductInfo>";
                signatureProperties += "<xzep:ProductName>" + ph.TypeName + "</xzep:ProductName>";
                signatureProperties += "<xzep:ProductVersion>" + ph.PluginVersion + "</xzep:ProductVersion>";
                signatureProperties += "</xzep:ProductInfo>";
            }

            signatureProperties += "</xzep:ProductInfos>";
            signatureProperties += "</ds:SignatureProperty>";
            signatureProperties += "</ds:SignatureProperties>";

            return signatureProperties;
        }

        private string createSignaturePropertiesDof()
        {
            StringWriter sw = new StringWriter();
            XmlTextWriter xw = new XmlTextWriter(sw);

            xw.WriteStartElement("xades:DataObjectFormat");
            xw.WriteAttributeString("ObjectReference", "#" + ((string)idsHT["ReferenceSignatureProperties"]));
            xw.WriteElementString("xades:MimeType", "application/xml");
            xw.WriteEndElement();
            xw.Close();

            return sw.ToString();
        }


        /// <summary>
        /// Vytvorenie vyslednej vety zo jednotlivych casti
        /// </summary>
        /// <param name="keyInfo"></param>
        /// <param name="signedProps"></param>
        /// <param name="signedInfo"></param>
        /// <param name="signatureValue"></param>
        /// <param name="signatureProperies"></param>
        /// <returns></returns>
        private string createSignature(string keyInfo, string signedProps, string signedInfo, string signatureValue, string signatureProperies)
        {
            string signature = "<ds:Signature Id=\"" + signatureId + "\" xmlns:ds=\"" + dsNS + "\">";

            signature += signedInfo;
            signature += "<ds:SignatureValue Id=\"" + idsHT["SignatureValue"] + "\">" + signatureValue + "</ds:SignatureValue>";

            signature += keyInfo;

            signature += createQualifyingPropertiesObject(signedProps);

            signature += "<ds:Object>" + signatureProperies + "</ds:Object>";

            signature += "</ds:Signature>";

            return signature;
        }

        /// <summary>
        /// Ulozenie XAdES podpisu do ASiC-E kontajnera
        /// </summary>
        /// <param name="signature">Vstupny XML XAdES podpis, ktory bude do kontajnera vlozeny</param>
        /// <returns></returns>
        private byte[] createASiC(string signature)
        {
            // Wraps the signature in an asic:XAdESSignatures root and stores the UTF-8 text
            // without BOM in xadesSignatures as a side effect. The timestamp request and the
            // timestamp embedding both read that field, so calling this method again (as
            // addSignatureTimestamp does) replaces the signature text that later timestamp
            // operations work on.
            MemoryStream xadesMS = new MemoryStream();
            XmlTextWriter xtw = new XmlTextWriter(xadesMS, Encoding.UTF8);
            xtw.WriteStartDocument();
            xtw.WriteStartElement("asic:XAdESSignatures"); // hlavna znacka zapisovaneho xml suboru
            xtw.WriteAttributeString("xmlns:asic", asicNS); // namespace informacia
            xtw.WriteRaw(signature);
            xtw.WriteEndElement();
            xtw.WriteEndDocument();
            xtw.Close();
            byte[] signaturesXMLBlob = Tools.RemoveBOM(xadesMS.ToArray());
            xadesMS.Close();
            xadesSignatures = Encoding.UTF8.GetString(signaturesXMLBlob);

            MemoryStream m = new MemoryStream();
            ZipStorer zip = ZipStorer.Create(m, "");
            // 1. mimetype
            MemoryStream mimeTypeMS = null;
            // The mimetype entry is written first and with Compression.Store, so a reader can find
            // the container type at a fixed place at the start of the ZIP. Moving it after other
            // entries or compressing it changes the container layout that ASiC-E readers look for.
            mimeTypeMS = new MemoryStream(Encoding.UTF8.GetBytes("application/vnd.etsi.asic-e+zip"));
            zip.AddStream(ZipStorer.Compression.Store, "mimetype", mimeTypeMS, DateTime.Now, "mimetype");

            //2. obsah, ktory sa podpisuje
            foreach (KeyValuePair<string, byte[]> kvp in signedFiles)
            {
                mimeTypeMS = new MemoryStream(kvp.Value);
                zip.AddStream(ZipStorer.Compression.Deflate, kvp.Key, mimeTypeMS, DateTime.Now, "");
            }

            //3. subor s podpismi
            mimeTypeMS = new MemoryStream(signaturesXMLBlob);
            zip.AddStream(ZipStorer.Compression.Deflate, "META-INF/signatures.xml", mimeTypeMS, DateTime.Now, "");

            //4. manifest - metadata, sluzi na zoskupenie obsahovych suborov do jednej kolekcie

            OdfManifest om = new OdfManifest(odfFileEntries);

            // The manifest lists odfFileEntries in the order objects were processed. Its BOM is
            // stripped in the same way as for signatures.xml.
            mimeTypeMS = new MemoryStream(Tools.RemoveBOM(om.GetOdfManifest()));
            zip.AddStream(ZipStorer.Compression.Deflate, "META-INF/manifest.xml", mimeTypeMS, DateTime.Now, "");

            zip.Close();
            return m.ToArray();
        }

        #endregion
        #endregion
    }
}
