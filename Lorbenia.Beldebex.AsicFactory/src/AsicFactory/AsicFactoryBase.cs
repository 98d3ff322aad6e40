/*
 * Reads, checks, describes and builds ASiC signature containers held as ZIP bytes in memory. An
 * Initialize overload that takes container bytes calls parseAsic, which sorts each ZIP entry into
 * shared dictionaries: XAdES signature files, CAdES signatures, time-stamp tokens, ASiCManifest
 * files and data objects, plus the ODF manifest and the mimetype text. getType then infers the
 * container type from what was found, and checkCriticalPrereq decides IsInitialized.
 * CheckContainer, GetInfo and GetCadesSignature read that state, while ReplaceCMS and
 * FinalizeTimeStampAsicE change it and call createAsic to write a new ZIP. JoinContainers and
 * CreateTimeStampAsicS need the single-argument Initialize, which leaves asic null, and fill the
 * dictionaries themselves before createAsic.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Linq;
using System.Linq;
using System.Xml.Serialization;
using System.Text;
using System.Text.RegularExpressions;
using System.Web.Script.Serialization;
using Lorbenia.Beldebex.AsicFactory.Utils;
using Lorbenia.Beldebex.BCCrypto.Tsp;
using Lorbenia.Beldebex.BCCrypto.Cms;
using System.Runtime.InteropServices;

namespace Lorbenia.Beldebex.AsicFactory
{
    public abstract class AsicFactoryBase
    {
        public static readonly string AsicNs = "http://uri.etsi.org/02918/v1.2.1#";
        /// <summary>
        /// Import namespace for the XML-DSig schema that schemaValidation adds next to the schema
        /// being checked.
        /// </summary>
        public static readonly string DsNs = "http://www.w3.org/2000/09/xmldsig#";
        public static readonly string XadesNs = "http://uri.etsi.org/01903/v1.3.2#";
        public static readonly string OdfManifestNs = "urn:oasis:names:tc:opendocument:xmlns:manifest:1.0";
        public static readonly string XBeldebexNs = "http://www.lorbenia.sk/ep/signature_formats/xades_zepbp/v1.0";

        /// <summary>
        /// Collected text of schema validation errors. schemaValidation clears it and
        /// settings_ValidationEventHandler appends one line per error, so it only means something
        /// right after a schemaValidation call.
        /// </summary>
        private string validationErrorMessage = "";
        /// <summary>
        /// Time-stamp token files, whose names match timestamp*.tst under META-INF, keyed by
        /// normalized path inside the ZIP. When the type is derived, they are counted together with
        /// cadesSignatures as CMS signature files.
        /// </summary>
        private Dictionary<string, byte[]> timestamps = new Dictionary<string, byte[]>();
        /// <summary>
        /// XAdES signature files (signatures*.xml under META-INF) with any BOM removed, keyed by
        /// normalized path. One file may hold several signatures.
        /// </summary>
        private Dictionary<string, byte[]> xadesSignatures = new Dictionary<string, byte[]>();
        /// <summary>
        /// Last failure text, exposed through ErrorMessage. Initialize resets it, and getType may
        /// set it even when it returns a usable type. Each failing public call overwrites it.
        /// </summary>
        protected string errorMessage = "";
        protected string appIdentification;
        /// <summary>
        /// After parsing, this holds the trimmed, lowercased text of the mimetype entry; a build
        /// operation sets it before createAsic instead. createAsic writes it as the first ZIP
        /// entry, and getType uses it to choose between ASiC-S and ASiC-E for XAdES containers.
        /// </summary>
        protected string asicMimeType = "";
        /// <summary>
        /// Optional container file name. getType checks only its extension, and getInfo passes it
        /// into AsicInfo.
        /// </summary>
        string asicFileName;
        /// <summary>
        /// Shared with settings_ValidationEventHandler: schemaValidation sets it to true and any
        /// error event sets it to false.
        /// </summary>
        bool validationResult;
	    /// <summary>
	    /// CheckContainer, JoinContainers, GetInfo, GetCadesSignature and the create, finalize and
	    /// replace methods refuse to run while this is false, returning 102 or null. GetType does
	    /// not check it.
	    /// </summary>
	    protected bool isInitialized;
        /// <summary>
        /// Raw bytes of a loaded container. Null marks an instance prepared for building, as
        /// JoinContainers and CreateTimeStampAsicS require, while ReplaceCMS and checkContainer
        /// need it set. getType and getInfo throw when it is null.
        /// </summary>
        protected byte[] asic;
        /// <summary>
        /// CAdES .p7s signature files keyed by normalized in-ZIP path; createAsic writes each
        /// dictionary back under its own keys.
        /// </summary>
        protected Dictionary<string, byte[]> cadesSignatures = new Dictionary<string, byte[]>();
        protected Dictionary<string, byte[]> asicManifests = new Dictionary<string, byte[]>();
        /// <summary>
        /// Every named entry outside META-INF except mimetype, keyed by normalized path with the
        /// raw file bytes as value.
        /// </summary>
        protected Dictionary<string, byte[]> dataObjectFiles = new Dictionary<string, byte[]>();
        /// <summary>
        /// Bytes of the ODF manifest.xml with BOM removed, or null when absent. createAsic writes
        /// it only when non-null, and always at META-INF/manifest.xml.
        /// </summary>
        byte[] manifest = null;

        /// <summary>
        /// Protected because instances come from subclasses; JoinContainers creates an AsicFactory
        /// for each nested input.
        /// </summary>
        protected AsicFactoryBase()
        { }

        /// <summary>
        /// Prepares the instance for building a new container. All collections are emptied, asic
        /// stays null, and isInitialized becomes true without any parsing; JoinContainers and
        /// CreateTimeStampAsicS check for exactly this state. asicMimeType is set to null here, so
        /// a build path must assign it before createAsic writes the mimetype entry.
        /// </summary>
        public void Initialize(string appIdentification)
        {
            this.appIdentification = appIdentification;
            isInitialized = true;
            errorMessage = "";
            validationResult = false;
            validationErrorMessage = "";
            asic = null;
            asicFileName = null;
            timestamps = new Dictionary<string, byte[]>();
            cadesSignatures = new Dictionary<string, byte[]>();
            xadesSignatures = new Dictionary<string, byte[]>();
            asicManifests = new Dictionary<string, byte[]>();
            dataObjectFiles = new Dictionary<string, byte[]>();
            manifest = null;
            asicMimeType = null;
        }

        /// <summary>
        /// Loads a Base64-encoded container: it decodes the text, parses the ZIP into the
        /// collections and sets isInitialized from checkCriticalPrereq on the derived type. Any
        /// exception is caught and leaves isInitialized false with the exception text in
        /// errorMessage. Such exceptions include invalid Base64, duplicate entry names and XAdES
        /// files the parser cannot read.
        /// </summary>
        public void Initialize(string appIdentification, string asicB64)
        {
            try
            {
                this.appIdentification = appIdentification;
                // Cleared first, so a failure anywhere below leaves the instance reported as not
                // initialized, even if an earlier load on it succeeded.
                isInitialized = false;
                errorMessage = "";
                validationResult = false;
                validationErrorMessage = "";
                asic = null;
                asicFileName = null;
                timestamps = new Dictionary<string, byte[]>();
                cadesSignatures = new Dictionary<string, byte[]>();
                xadesSignatures = new Dictionary<string, byte[]>();
                asicManifests = new Dictionary<string, byte[]>();
                dataObjectFiles = new Dictionary<string, byte[]>();
                manifest = null;
                asicMimeType = null;

                if (asicB64 == null)
                {
                    throw new Exception("asic is null.");
                }
                // Convert.FromBase64String throws on malformed input, and the catch below turns
                // that into a failed load.
                asic = Convert.FromBase64String(asicB64);

                parseAsic();

                // getType runs here so the type-specific precondition is checked once. For
                // example, an ASiC-S CMS container with two data files ends with isInitialized
                // false.
                isInitialized = checkCriticalPrereq(getType());
            }
            catch (Exception ex)
            {
                isInitialized = false;
                errorMessage = "AsicFactory.AsicFactory 1: Neočakávaná chyba: " + ex.ToString();
            }
        }

        /// <summary>
        /// Same as the Base64 loader, but it also records the file name when it is not blank.
        /// getType can then check the .asics/.scs or .asice/.sce extension, and GetInfo reports the
        /// name.
        /// </summary>
        public void Initialize(string appIdentification, string asicB64, string fileName)
        {
            try
            {
                this.appIdentification = appIdentification;
                isInitialized = false;
                errorMessage = "";
                validationResult = false;
                validationErrorMessage = "";
                asic = null;
                asicFileName = null;
                timestamps = new Dictionary<string, byte[]>();
                cadesSignatures = new Dictionary<string, byte[]>();
                xadesSignatures = new Dictionary<string, byte[]>();
                asicManifests = new Dictionary<string, byte[]>();
                dataObjectFiles = new Dictionary<string, byte[]>();
                manifest = null;
                asicMimeType = null;

                if (asicB64 == null)
                {
                    throw new Exception("asic is null.");
                }
                // A blank name is ignored, which leaves asicFileName null, so getType skips the
                // extension check.
                if (!string.IsNullOrWhiteSpace(fileName))
                {
                    asicFileName = fileName;
                }
                asic = Convert.FromBase64String(asicB64);

                parseAsic();

                isInitialized = checkCriticalPrereq(getType());
            }
            catch (Exception ex)
            {
                isInitialized = false;
                errorMessage = "AsicFactory.AsicFactory 1: Neočakávaná chyba: " + ex.ToString();
            }
        }

        /// <summary>
        /// Loads raw container bytes. The array is stored by reference in asic and parsed from
        /// memory.
        /// </summary>
        public void Initialize(string appIdentification, byte[] asic)
        {
            try
            {
                this.appIdentification = appIdentification;
                isInitialized = false;
                errorMessage = "";
                validationResult = false;
                validationErrorMessage = "";
                this.asic = null;
                asicFileName = null;
                timestamps = new Dictionary<string, byte[]>();
                cadesSignatures = new Dictionary<string, byte[]>();
                xadesSignatures = new Dictionary<string, byte[]>();
                asicManifests = new Dictionary<string, byte[]>();
                dataObjectFiles = new Dictionary<string, byte[]>();
                manifest = null;
                asicMimeType = null;

                if (asic == null)
                {
                    throw new Exception("asic is null.");
                }
                this.asic = asic;

                parseAsic();

                isInitialized = checkCriticalPrereq(getType());
            }
            catch (Exception ex)
            {
                isInitialized = false;
                errorMessage = "AsicFactory.AsicFactory 1: Neočakávaná chyba: " + ex.ToString();
            }
        }

        /// <summary>
        /// Byte-array variant that also records a non-blank file name for the extension check in
        /// getType.
        /// </summary>
        public void Initialize(string appIdentification, byte[] asic, string fileName)
        {
            try
            {
                this.appIdentification = appIdentification;
                isInitialized = false;
                errorMessage = "";
                validationResult = false;
                validationErrorMessage = "";
                this.asic = null;
                asicFileName = null;
                timestamps = new Dictionary<string, byte[]>();
                cadesSignatures = new Dictionary<string, byte[]>();
                xadesSignatures = new Dictionary<string, byte[]>();
                asicManifests = new Dictionary<string, byte[]>();
                dataObjectFiles = new Dictionary<string, byte[]>();
                manifest = null;
                asicMimeType = null;

                if (asic == null)
                {
                    throw new Exception("asic is null.");
                }
                if (!string.IsNullOrWhiteSpace(fileName))
                {
                    asicFileName = fileName;
                }
                this.asic = asic;

                parseAsic();

                isInitialized = checkCriticalPrereq(getType());
            }
            catch (Exception ex)
            {
                isInitialized = false;
                errorMessage = "AsicFactory.AsicFactory 1: Neočakávaná chyba: " + ex.ToString();
            }
        }

        public bool IsInitialized()
        {
            return isInitialized;
        }

        /// <summary>
        /// Vráti posledný nastavený chybový popis.
        /// </summary>
        public string ErrorMessage
        {
            get
            {
                return errorMessage;
            }
        }

        /// <summary>
        /// Vykoná kontrolu obsahu kontajnera.
        /// </summary>
        /// <returns>vrati kód chyby</returns>
        public int CheckContainer()
        {
            // Returns 102 when initialization failed; otherwise it returns the code from
            // checkContainer, where 0 means the container passed. An unexpected exception, such as
            // a XAdES file the parser cannot read, becomes 101.
            try
            {
                if (isInitialized == false)
                {
                    errorMessage = "AsicFactory.CheckContainer 1: Inicializácia bola neúspešná.";
                    return 102;
                }
                return checkContainer();
            }
            catch (Exception ex)
            {
                errorMessage = "AsicFactory.CheckContainer 2: Neočakávaná chyba: " + ex.ToString();
                return 101;
            }
        }

        /// <summary>
        /// Merges two containers into a new one. It must run on an instance from the
        /// single-argument Initialize (asic null, else 103). Each input is loaded into its own
        /// nested instance and must pass CheckContainer, whose code is returned on failure. Codes:
        /// 0 joined, 10 signature Id clash, 11 conflicting data files, 12 conflicting signature
        /// files or manifests, 13 incompatible types or a reference without URI, 14 a signed
        /// manifest.xml, 22 unsupported type, 101 unexpected error. The result is written from this
        /// instance's collections, which hold the merged content afterwards.
        /// </summary>
        public int JoinContainers(byte[] asicA, byte[] asicB, out byte[] joinedAsic)
        {
            try
            {
                // Ak načítanie AsicFactory parent bolo neúspešné - uviesť problém a vrátiť chybu
                if (!isInitialized)
                {
                    errorMessage = "AsicFactory.JoinContainers 1: Inicializácia bola neúspešná.";
                    joinedAsic = null;

                    return 102;
                }

                // Ak typ AsicFactory je nevhodný na JoinContainers - uviesť problém a vrátiť chybu
                if (asic != null)
                {
                    errorMessage = "AsicFactory.JoinContainers 1a: Nepovolený typ operácie.";
                    joinedAsic = null;
                    return 103;
                }

                AsicFactory asicAFac = new AsicFactory();
                // Loaded without a file name, so getType applies no extension check to the inputs,
                // only structure and mimetype.
                asicAFac.Initialize("nested", asicA);

                // Ak načítanie asicA zlyhalo - uviesť problém a vrátiť chybu
                if (!asicAFac.IsInitialized())
                {
                    errorMessage = "AsicFactory.JoinContainers 2: asicA: Inicializácia bola neúspešná: " + asicAFac.ErrorMessage;

                    joinedAsic = null;
                    return 102;
                }

                // Ak asicA je v chybnom stave - uviesť problém a vrátiť chybu
                int result = asicAFac.CheckContainer();
                if (result != 0)
                {
                    // Nested failures report the nested instance's message appended to this one,
                    // and the nested CheckContainer code is passed through unchanged.
                    errorMessage = "AsicFactory.JoinContainers 2a: asicA: Kontajner nie je korektný: " + asicAFac.ErrorMessage;

                    joinedAsic = null;
                    return result;
                }

                AsicFactory asicBFac = new AsicFactory();
                asicBFac.Initialize("nested", asicB);

                // Ak načítanie asicB zlyhalo - uviesť problém a vrátiť chybu
                if (!asicBFac.IsInitialized())
                {
                    errorMessage = "AsicFactory.JoinContainers 3: asicB: Inicializácia bola neúspešná: " + asicBFac.ErrorMessage;

                    joinedAsic = null;
                    return 102;
                }

                // Ak asicB je v chybnom stave - uviesť problém a vrátiť chybu
                result = asicBFac.CheckContainer();
                if (result != 0)
                {
                    errorMessage = "AsicFactory.JoinContainers 3a: asicB: Kontajner nie je korektný: " + asicBFac.ErrorMessage;

                    joinedAsic = null;
                    return result;
                }

                // Only asicA's type picks the merge branch. joinableContainers has already made
                // sure asicB fits: when asicA is ASiC_E_CMS so is asicB, and when asicA is XAdES,
                // asicB is ASiC-S or ASiC-E XAdES.
                AsicType typeAsicA = asicAFac.getType();

                // Ak AsicS a AsicE nie su mozne spojit - uviesť problém a vratit chybu
                if (!joinableContainers(typeAsicA, asicBFac.getType()))
                {
                    errorMessage = "AsicFactory.JoinContainers 4: Nezlúčiteľné typy ASiC kontajnerov.";

                    joinedAsic = null;
                    return 13;
                }

                // ak asicA je ASiC_E_CMS
                if (typeAsicA == AsicType.ASiC_E_CMS)
                {
                    // Ak existuju asicManifests s rovnakym nazvom a roznym obsahom - chyba
                    if (containsDiffFilesWithSameName(asicAFac.asicManifests, asicBFac.asicManifests))
                    {
                        // Reached when both containers hold a file at the same exact path with
                        // different bytes. Identical same-path files are allowed: the GroupBy that
                        // follows merges them into one entry and keeps asicA's copy. Example:
                        // META-INF/signature001.p7s with equal bytes in both gives one entry,
                        // while different bytes stop the join with 12.
                        errorMessage = "AsicFactory.JoinContainers 5: Kontajnery obsahujú rôzne manifesty, podpisy alebo časové pečiatky s rovnakým názvom a cestou.";

                        joinedAsic = null;
                        return 12;
                    }
                    // zlucenie asicManifests
                    this.asicManifests = Enumerable.GroupBy(Enumerable.Concat(asicAFac.asicManifests, asicBFac.asicManifests), d => d.Key).ToDictionary(d => d.Key, d => d.First().Value);

                    // Ak existuju cadesSignatures s rovnakym nazvom a roznym obsahom - chyba
                    if (containsDiffFilesWithSameName(asicAFac.cadesSignatures, asicBFac.cadesSignatures))
                    {
                        errorMessage = "AsicFactory.JoinContainers 6: Kontajnery obsahujú rôzne manifesty, podpisy alebo časové pečiatky s rovnakým názvom a cestou.";

                        joinedAsic = null;
                        return 12;
                    }
                    // zlucenie cadesSignatures
                    this.cadesSignatures = Enumerable.GroupBy(Enumerable.Concat(asicAFac.cadesSignatures, asicBFac.cadesSignatures), d => d.Key).ToDictionary(d => d.Key, d => d.First().Value);

                    // Ak existuju timestamps s rovnakym nazvom a roznym obsahom - chyba
                    if (containsDiffFilesWithSameName(asicAFac.timestamps, asicBFac.timestamps))
                    {
                        errorMessage = "AsicFactory.JoinContainers 7: Kontajnery obsahujú rôzne manifesty, podpisy alebo časové pečiatky s rovnakým názvom a cestou.";

                        joinedAsic = null;
                        return 12;
                    }
                    // zlucenie timestamps
                    this.timestamps = Enumerable.GroupBy(Enumerable.Concat(asicAFac.timestamps, asicBFac.timestamps), d => d.Key).ToDictionary(d => d.Key, d => d.First().Value);

                    // Ak existuju dataObjectFiles s rovnakym nazvom a roznym obsahom - chyba
                    if (containsDiffFilesWithSameName(asicAFac.dataObjectFiles, asicBFac.dataObjectFiles))
                    {
                        // Data files follow the same rule but report 11. After this, the CMS
                        // result is written with an ASiC-E mimetype and no manifest.xml, because
                        // the single-argument Initialize left manifest null and this branch never
                        // sets it.
                        errorMessage = "AsicFactory.JoinContainers 8: Kontajnery obsahujú rôzne dátové súbory s rovnakým názvom a cestou.";

                        joinedAsic = null;
                        return 11;
                    }
                    // zlucenie dataObjectFiles
                    this.dataObjectFiles = Enumerable.GroupBy(Enumerable.Concat(asicAFac.dataObjectFiles, asicBFac.dataObjectFiles), d => d.Key).ToDictionary(d => d.Key, d => d.First().Value);

                    // urcenie ASiC-type ASiC_E_CMS
                    asicMimeType = "application/vnd.etsi.asic-e+zip";

                    // vytvorenie kontajnera
                    joinedAsic = createAsic();
                }
                else if (typeAsicA == AsicType.ASiC_S_XAdES || typeAsicA == AsicType.ASiC_E_XAdES)
                {
                    // urcenie ASiC-type ASiC_E_XAdES
                    asicMimeType = "application/vnd.etsi.asic-e+zip";

                    // The XAdES branch starts from asicA's content. These assignments share
                    // asicA's dictionary instances, so signatures and files from asicB are added
                    // into them.
                    xadesSignatures = asicAFac.xadesSignatures;
                    dataObjectFiles = asicAFac.dataObjectFiles;
                    manifest = asicAFac.manifest;

                    // vsetky referencie dat z podpisu
                    List<XAdESSignaturesParser.DataObjectReference> allSignedDataRefs = new List<XAdESSignaturesParser.DataObjectReference> { };

                    // Every data reference from asicA's signatures is collected for the digest
                    // comparison further down. asicA is rejected when one of its signatures covers
                    // META-INF/manifest.xml (14) or has a reference without URI (13), which also
                    // rules out an ASiC-S whose single reference omits the URI.
                    foreach (KeyValuePair<string, byte[]> xadesSignature in xadesSignatures)
                    {
                        #region analyzuj aktualny XAdES(AsicS)Signatures

                        // Ak existuje XAdES importuj referencie na dáta z podpisu, pričom:
                        // - overiť že AsicS neobsahuje žiadnu referenciu pre "META-INF/manifest.xml"
                        // - overiť že každá referencia obsahuje URI
                        XAdESSignaturesParser xadesParser = new XAdESSignaturesParser(Tools.CreateXmlDocument(xadesSignature.Value).OuterXml);
                        if (!xadesParser.IsInitialized)
                        {
                            throw new Exception("AsicFactory.JoinContainers 17: Nepodarilo sa spracovať XAdESSignatures: " + xadesParser.ErrorMessage);
                        }
                        allSignedDataRefs.AddRange(xadesParser.Signatures.SelectMany(x => x.DataObjectRefs).ToList());
                        List<string> signedDataUris = xadesParser.Signatures.SelectMany(x => x.DataObjectRefs).Select(x => x.Uri).ToList();
                        if (signedDataUris.Contains("META-INF/manifest.xml"))
                        {
                            errorMessage = "AsicFactory.JoinContainers 9: asicA: Kontajner obsahuje podpisany manifest.xml.";
                            joinedAsic = null;

                            return 14;
                        }
                        if (signedDataUris.Contains(null) || signedDataUris.Contains(""))
                        {
                            errorMessage = "AsicFactory.JoinContainers 4a: Nezlúčiteľné typy ASiC kontajnerov. Referencia dátového objektu neobsahuje URI.";
                            joinedAsic = null;

                            return 13;
                        }

                        #endregion
                    }

                    // získať AsicInfo o asicA
                    AsicInfo asicAInfo = asicAFac.GetInfo();
                    // GetInfo on asicA supplies both the paths and MIME types needed to build a
                    // missing manifest.xml and the signature Ids used for the clash check against
                    // asicB.
                    if (asicAInfo == null)
                    {
                        throw new Exception("AsicFactory.JoinContainers 15: Nepodarilo sa získat informacie o ASiC kontajneri. Detail asicAFac: " + asicAFac.ErrorMessage);
                    }

                    // Ak v asicA absentuje manifest.xml, vytvor ho z podpisanych objektov
                    if (manifest == null)
                    {
                        // Builds manifest.xml from what asicA's signatures reference. Each path is
                        // listed once, compared with ComparePaths, and each entry takes the MIME
                        // type reported by GetInfo.
                        List<OdfManifest.FileEntry> manifestEntries = new List<OdfManifest.FileEntry>();
                        // - pridať položky <manifest:file-entry> pre referencované dáta v podpisoch
                        foreach (SignatureInfo asicSingInfo in asicAInfo.SignatureInfoList)
                        {
                            // zaistit pritomnost vsetkych referencii v manifestoch
                            foreach (SignedObjectInfo sigObjInfo in asicSingInfo.SignedObjectInfoList)
                            {
                                if (!manifestEntries.Any(x => Tools.ComparePaths(x.FullPath, sigObjInfo.ObjectPathName)))
                                {
                                    manifestEntries.Add(new OdfManifest.FileEntry(sigObjInfo.ObjectPathName, null, sigObjInfo.MimeType, null));
                                }
                            }
                        }
                        OdfManifest joinedAsicManifest = new OdfManifest(manifestEntries);
                        manifest = joinedAsicManifest.GetOdfManifest();
                    }

                    // Id vsetkych podpisov asicA
                    List<String> asicASigIds = asicAInfo.SignatureInfoList.Select(x => x.SignatureId).ToList();

                    // Pre všetky asicB.xadesSignatures overiť že žiadny z asicA nemá rovnaký SignatureId a že neobsahuje žiadnu referenciu pre "META-INF/manifest.xml"
                    foreach (KeyValuePair<string, byte[]> xadesSignature in asicBFac.xadesSignatures)
                    {
                        // An asicB signature file that exists in asicA under the same path with
                        // identical bytes is skipped entirely. A same-path file with different
                        // bytes goes through the checks below and may be stored under a new name.
                        if (xadesSignatures.ContainsKey(xadesSignature.Key) && Tools.CompareByteArrays(xadesSignatures[xadesSignature.Key], xadesSignature.Value))
                        {
                            continue;
                        }
                        XAdESSignaturesParser xadesParser = new XAdESSignaturesParser(Tools.CreateXmlDocument(xadesSignature.Value).OuterXml);
                        if (!xadesParser.IsInitialized)
                        {
                            throw new Exception("AsicFactory.JoinContainers 17a: Nepodarilo sa spracovať XAdESSignatures: " + xadesParser.ErrorMessage);
                        }
                        // Signature Ids of this file are compared as exact strings with asicA's
                        // Ids gathered above; any shared Id ends the join with 10.
                        List<string> xAdESSigIds = xadesParser.Signatures.Select(x => x.SignatureId).ToList();
                        // Kontola kolizii SignatureID
                        if (asicASigIds.Intersect(xAdESSigIds).Any())
                        {
                            errorMessage = "AsicFactory.JoinContainers 10: Kontajnery obsahujú rôzne podpisy s rovnakým Id.";
                            joinedAsic = null;

                            return 10;
                        }
                        // asicB's signatures get the same two reference checks as asicA's: no
                        // signed manifest.xml (14) and no empty or missing URI (13).
                        List<string> signedDataUris = xadesParser.Signatures.SelectMany(x => x.DataObjectRefs).Select(x => x.Uri).ToList();
                        // Kontrola existencie manifest v podpise asicB
                        if (signedDataUris.Contains("META-INF/manifest.xml"))
                        {
                            errorMessage = "AsicFactory.JoinContainers 11: asicB: Kontajner obsahuje podpisany manifest.xml.";
                            joinedAsic = null;

                            return 14;
                        }
                        if (signedDataUris.Contains(null) || signedDataUris.Contains(""))
                        {
                            errorMessage = "AsicFactory.JoinContainers 4b: Nezlúčiteľné typy ASiC kontajnerov. Referencia dátového objektu neobsahuje URI.";
                            joinedAsic = null;

                            return 13;
                        }

                        // Ak existuje referencia na dátový súbor z asicB - overiť či v asicA pod rovnakým názvom nie je iný obsah
                        foreach (string duplicatedDof in dataObjectFiles.Keys.Intersect(signedDataUris).ToList())
                        {
                            // referencie na nacitavany data objekt
                            var allDataRefs = allSignedDataRefs.Where(x => Tools.ComparePaths(x.Uri, duplicatedDof)).ToList();
                            // Collects every reference to this path: all of asicA's, matched by
                            // ComparePaths, plus those of this asicB file. The candidate paths are
                            // the data-file keys that this asicB file references by exact URI
                            // string.
                            allDataRefs.AddRange(xadesParser.Signatures.SelectMany(x => x.DataObjectRefs).Where(y => Tools.ComparePaths(y.Uri, duplicatedDof)).ToList());

                            List<string> refFirstTransformAlgs = null;
                            string refFirstDigestMethod = null;
                            string refFirstDigestValue = null;
                            bool transformAlgsOrDigestMethodDiffer = false;

                            // Compares each reference with the first one. When the transforms (in
                            // any order) and the digest method agree, the digest values must be
                            // equal, otherwise the join stops with 11. Example: asicA signs
                            // doc.pdf with SHA-256 value X and asicB with SHA-256 value Y, giving
                            // 11. As soon as one reference uses another digest method or transform
                            // set, the loop stops and the file bytes are compared instead.
                            for (int i = 0; i < allDataRefs.Count; i++)
                            {
                                if (i == 0)
                                {
                                    refFirstTransformAlgs = allDataRefs[i].TransformAlgs;
                                    refFirstDigestMethod = allDataRefs[i].DigestMethod;
                                    refFirstDigestValue = allDataRefs[i].DigestValue;
                                    continue;
                                }
                                if (compareTransformAlgs(refFirstTransformAlgs, allDataRefs[i].TransformAlgs) && refFirstDigestMethod == allDataRefs[i].DigestMethod)
                                {
                                    if (refFirstDigestValue != allDataRefs[i].DigestValue)
                                    {
                                        errorMessage = "AsicFactory.JoinContainers 12a: Kontajnery obsahujú dátové súbory s rovnakým názvom a cestou.";
                                        joinedAsic = null;

                                        return 11;
                                    }
                                    continue;
                                }
                                transformAlgsOrDigestMethodDiffer = true;
                                break;
                            }

                            // ak sa referencie nedaju porovnat podla hash, porovnaj obsah dátových súborov
                            if (transformAlgsOrDigestMethodDiffer && !Tools.CompareByteArrays(dataObjectFiles[duplicatedDof], asicBFac.dataObjectFiles[duplicatedDof]))
                            {
                                errorMessage = "AsicFactory.JoinContainers 12b: Kontajnery obsahujú rôzne dátové súbory s rovnakým názvom a cestou.";
                                joinedAsic = null;

                                return 11;
                            }
                        }

                        // ak prepojovaný podpis existuje - premenuj
                        if (xadesSignatures.ContainsKey(xadesSignature.Key))
                        {
                            xadesSignatures.Add("META-INF\\signatures_" + Guid.NewGuid().ToString().ToLower() + ".xml", xadesSignature.Value);
                        }
                        else
                        {
                            // ak neexistuje
                            xadesSignatures.Add(xadesSignature.Key, xadesSignature.Value);
                        }

                        // Pre všetky asicB.dataObjectFiles ktoré nie sú v asicA: pripojiť
                        foreach (KeyValuePair<string, byte[]> asicBDataObjectFile in asicBFac.dataObjectFiles)
                        {
                            // asicB's data files are added only inside this loop, so they are
                            // merged only when at least one asicB signature file is not skipped as
                            // an identical copy. Paths already present keep the existing bytes.
                            if (!dataObjectFiles.ContainsKey(asicBDataObjectFile.Key))
                            {
                                dataObjectFiles.Add(asicBDataObjectFile.Key, asicBDataObjectFile.Value);
                            }
                        }
                    }

                    // Ak v asicB absentuje manifest.xml
                    if (asicBFac.manifest == null)
                    {
                        // - získať AsicInfo o asicB
                        AsicInfo asicBInfo = asicBFac.GetInfo();
                        if (asicBInfo == null)
                        {
                            throw new Exception("AsicFactory.JoinContainers 16: Nepodarilo sa získat informacie o ASiC kontajneri. Detail asicBFac: " + asicBFac.ErrorMessage);
                        }

                        OdfManifest joinedAsicManifest = new OdfManifest(manifest);
                        List<OdfManifest.FileEntry> manifestEntries = joinedAsicManifest.FileEntries;
                        // - pridať chýbajúce položky <manifest:file-entry> pre referencované dáta v podpisoch asicB
                        foreach (SignatureInfo asicSingInfo in asicBInfo.SignatureInfoList)
                        {
                            // zaistit pritomnost vsetkych referencii v manifestoch
                            foreach (SignedObjectInfo sigObjInfo in asicSingInfo.SignedObjectInfoList)
                            {
                                if (!manifestEntries.Any(x => Tools.ComparePaths(x.FullPath, sigObjInfo.ObjectPathName)))
                                {
                                    manifestEntries.Add(new OdfManifest.FileEntry(sigObjInfo.ObjectPathName, null, sigObjInfo.MimeType, null));
                                }
                            }
                        }
                        joinedAsicManifest = new OdfManifest(manifestEntries);
                        manifest = joinedAsicManifest.GetOdfManifest();
                    }
                    else
                    {
                        // Otherwise asicB's file entries are appended when their path, compared
                        // with ComparePaths, is not yet listed. Paths already listed keep the
                        // existing entry.
                        OdfManifest asicManifest = new OdfManifest(manifest);
                        OdfManifest asicBManifest = new OdfManifest(asicBFac.manifest);
                        // - pripojiť chýbajúce file-entry z asicBManifest ak tam nie sú
                        List<OdfManifest.FileEntry> manifestEntries = asicManifest.FileEntries;
                        foreach (OdfManifest.FileEntry fileEntry in asicBManifest.FileEntries)
                        {
                            if (!manifestEntries.Any(x => Tools.ComparePaths(x.FullPath, fileEntry.FullPath)))
                            {
                                manifestEntries.Add(fileEntry);
                            }
                        }
                        OdfManifest joinedAsicManifest = new OdfManifest(manifestEntries);
                        manifest = joinedAsicManifest.GetOdfManifest();
                    }

                    // vytvorenie kontajnera
                    joinedAsic = createAsic();
                }
                else
                {
                    errorMessage = "AsicFactory.JoinContainers 13: Nekorektný typ kontajnera.";
                    joinedAsic = null;
                    return 22;
                }

                return 0;
            }
            catch (Exception ex)
            {
                joinedAsic = null;
                errorMessage = "AsicFactory.JoinContainers 14: Neočakávaná chyba: " + ex.ToString();
                return 101;
            }
        }

        /// <summary>
        /// Base64 front end for JoinContainers. Blank inputs give 103 and malformed Base64 is
        /// caught as 101. The joined bytes are re-encoded, and the byte overload's code and message
        /// pass through.
        /// </summary>
        public int JoinContainers(string asicAB64, string asicBB64, out string joinedAsicB64)
        {
            try
            {
                byte[] asicAOut = null;
                joinedAsicB64 = null;
                if (string.IsNullOrWhiteSpace(asicAB64) || string.IsNullOrWhiteSpace(asicBB64))
                {
                    errorMessage = "AsicFactory.CreateCadesSignatureAsicS 1: Nepovolený typ operácie.";
                    return 103;
                }
                int result = JoinContainers(Convert.FromBase64String(asicAB64), Convert.FromBase64String(asicBB64), out asicAOut);
                if (asicAOut == null)
                {
                    joinedAsicB64 = null;
                }
                else
                {
                    joinedAsicB64 = Convert.ToBase64String(asicAOut);
                }
                return result;
            }
            catch (Exception ex)
            {
                joinedAsicB64 = null;
                errorMessage = "AsicFactory.JoinContainers 14: Neočakávaná chyba: " + ex.ToString();
                return 101;
            }
        }

        /// <summary>
        /// Vráti informácie o kontajneri ako XML (type 0) alebo JSON (type 1).
        /// </summary>
        /// <returns></returns>
        public string GetInfo(int type)
        {
            // Serializes the AsicInfo from getInfo. Type 0 gives XML text from XmlSerializer
            // written as UTF-8, type 1 gives JSON from JavaScriptSerializer, and any other value
            // gives null with a message. Failures inside getInfo, such as a referenced data file
            // that is missing, are caught and return null.
            try
            {
                if (isInitialized == false)
                {
                    errorMessage = "AsicFactory.GetInfo 1: Inicializácia bola neúspešná.";
                    return null;
                }
                AsicInfo info = getInfo();
                if (type == 0)
                {
                    // The XML is written into memory through a UTF-8 XmlTextWriter, and the bytes
                    // are then decoded back to a string.
                    MemoryStream strm = new MemoryStream();
                    XmlTextWriter xmlWriter = new XmlTextWriter(strm, System.Text.Encoding.UTF8);
                    XmlSerializer xmldoc = new XmlSerializer(info.GetType());
                    xmldoc.Serialize(xmlWriter, info);

                    return System.Text.Encoding.UTF8.GetString(strm.ToArray());
                }
                if (type == 1)
                {
                    JavaScriptSerializer serializer = new JavaScriptSerializer();
                    // The info carries file contents as Base64 text, so the JSON length limit is
                    // raised to Int32.MaxValue for large containers.
                    serializer.MaxJsonLength = Int32.MaxValue;

                    return serializer.Serialize(info);
                }
                errorMessage = "AsicFactory.GetInfo 2: Neznámy typ výstupu.";
                return null;
            }
            catch (Exception ex)
            {
                errorMessage = "AsicFactory.GetInfo 3: " + ex.ToString();
                return null;
            }
        }

        /// <summary>
        /// Vráti informácie o kontajneri ako objekt.
        /// </summary>
        /// <returns></returns>
        public AsicInfo GetInfo()
        {
            // Object form of GetInfo. JoinContainers relies on it returning null with ErrorMessage
            // set instead of throwing.
            try
            {
                if (isInitialized == false)
                {
                    errorMessage = "AsicFactory.GetInfo 1: Inicializácia bola neúspešná.";
                    return null;
                }
                return getInfo();
            }
            catch (Exception ex)
            {
                errorMessage = "AsicFactory.GetInfo 2: " + ex.ToString();
                return null;
            }
        }

        /// <summary>
        /// Vráti typ kontajnera ako enumeráciu.
        /// </summary>
        /// <returns></returns>
        public AsicType GetType()
        {
            // Exposes getType and turns any exception into Unknown. The catch also sets asic to
            // null, after which checkContainer returns 103 and getInfo throws until the next
            // Initialize. A successful call can still leave a message in ErrorMessage when getType
            // found the mimetype or file name inconsistent.
            try
            {
                return getType();
            }
            catch (Exception ex)
            {
                errorMessage = "AsicFactory.GetType 1: Neočakávaná chyba: " + ex.ToString();
                asic = null;
                return AsicType.Unknown;
            }
        }

        /// <summary>
        /// Returns one CMS signature or time stamp of an ASiC-S or ASiC-E CMS container, identified
        /// by the exact SignaturePathName from getInfo. When returnData is set, it also returns the
        /// data the signature covers. Codes: 103 for XAdES or unknown containers, 21 for an unknown
        /// path, 15 for ASiC-E without a matching ASiCManifest, and 101 for an unexpected error.
        /// </summary>
        [ComVisible(false)]
        public int GetCadesSignature(string signaturePathName, bool returnData, out Signature signature)
        {
            try
            {
                signature = null;
                if (isInitialized == false)
                {
                    errorMessage = "AsicFactory.GetCadesSignature 1: Inicializácia bola neúspešná.";
                    return 102;
                }
                AsicType type = getType();
                if (type != AsicType.ASiC_S_CMS && type != AsicType.ASiC_E_CMS)
                {
                    errorMessage = "AsicFactory.GetCadesSignature 2: Nepovolený typ operácie.";
                    return 103;
                }

                AsicInfo info = getInfo();
                // Find returns the first entry with this path; getInfo can add several such
                // entries, one per signer of the same CMS file.
                SignatureInfo signatureInfo = info.SignatureInfoList.Find(x => x.SignaturePathName == signaturePathName);
                if (signatureInfo == null)
                {
                    errorMessage = "AsicFactory.GetCadesSignature 3: Podpis s\u00A0danou cestou (" + signaturePathName + ") neexistuje.";
                    return 21;
                }

                List<DataObject> dataObjects = null;
                if (returnData)
                {
                    dataObjects = new List<DataObject>();
                    foreach (SignedObjectInfo signedObjectInfo in signatureInfo.SignedObjectInfoList)
                    {
                        // The data comes back decoded from the Base64 text held in each
                        // SignedObjectInfo.
                        dataObjects.Add(new DataObject(signedObjectInfo.MimeType, signedObjectInfo.ObjectPathName, Convert.FromBase64String(signedObjectInfo.DataB64)));
                    }
                }

                // Signature files are looked up first, then time-stamp tokens, both by exact key.
                byte[] cms = cadesSignatures.ContainsKey(signaturePathName) ? cadesSignatures[signaturePathName] : timestamps[signaturePathName];
                // get relevant ASiCManifest
                byte[] asicManifestBytes = null;
                if (type == AsicType.ASiC_E_CMS)
                {
                    // Every ASiCManifest is parsed, and the last one whose SigReference matches
                    // the path by ComparePaths wins. An ASiC-S container has no such manifest and
                    // passes null.
                    foreach (KeyValuePair<string, byte[]> manifests in asicManifests)
                    {
                        AsicManifest asicManifest = new AsicManifest(manifests.Value);

                        if (Tools.ComparePaths(asicManifest.SigReference.Uri, signaturePathName))
                        {
                            asicManifestBytes = manifests.Value;
                        }
                    }
                    if (asicManifestBytes == null)
                    {
                        errorMessage = "AsicFactory.GetCadesSignature 4: ASiC-E neosahuje ASiCManifest pre dany podpis. ";
                        return 15;
                    }
                }

                signature = new Signature(type, cms, asicManifestBytes, dataObjects);
                return 0;
            }
            catch (Exception ex)
            {
                errorMessage = "AsicFactory.GetCadesSignature 5: Neočakávaná chyba: " + ex.ToString();
                signature = null;
                return 101;
            }
        }

        /// <summary>
        /// Builds an ASiC-S container from one data object and a time-stamp token. It needs an
        /// instance from the single-argument Initialize (asic null, else 103). The data file keeps
        /// the caller's file name, and the token goes under the normalized META-INF/timestamp.tst
        /// path. The out parameter hides the field, so this.asic stays null while the collections
        /// keep the new entries; a repeated call with the same file name fails on the duplicate key
        /// with 101.
        /// </summary>
        [ComVisible(false)]
        public int CreateTimeStampAsicS(byte[] timeStampToken, DataObject dataObject, out byte[] asic)
        {
            try
            {
                asic = null;
                if (isInitialized == false)
                {
                    errorMessage = "AsicFactory.CreateTimeStampAsicS 1: Inicializácia bola neúspešná.";
                    return 102;
                }
                if (this.asic != null)
                {
                    errorMessage = "AsicFactory.CreateCadesSignatureAsicS 1: Nepovolený typ operácie.";
                    return 103;
                }

                asicMimeType = "application/vnd.etsi.asic-s+zip";
                dataObjectFiles.Add(dataObject.FileName, dataObject.FileData);
                timestamps.Add(Tools.NormalizeUri("META-INF/timestamp.tst", true), timeStampToken);

                asic = createAsic();

                return 0;
            }
            catch (Exception ex)
            {
                errorMessage = "AsicFactory.CreateTimeStampAsicS 2: Neočakávaná chyba: " + ex.ToString();
                asic = null;
                return 101;
            }
        }

        /// <summary>
        /// Adds a time-stamp token to a container that already holds ASiCManifest_&lt;GUID&gt;.xml,
        /// then rewrites the ZIP. Example: GUID 1234 requires META-INF/ASiCManifest_1234.xml and
        /// stores the token as META-INF/timestamp_1234.tst, both normalized. A missing manifest
        /// gives 16, and an existing token of that name fails on the duplicate key with 101. The
        /// mimetype written is whatever asicMimeType currently holds.
        /// </summary>
        [ComVisible(false)]
        public int FinalizeTimeStampAsicE(byte[] timeStampToken, string manifestGUID, out byte[] asic)
        {
            try
            {
                if (isInitialized == false)
                {
                    errorMessage = "AsicFactory.FinalizeTimeStampAsicE 1: Inicializácia bola neúspešná.";
                    asic = null;
                    return 102;
                }
                // get relevant ASiCManifest
                if (!asicManifests.ContainsKey(Tools.NormalizeUri("META-INF/ASiCManifest_" + manifestGUID + ".xml", true)))
                {
                    errorMessage = "AsicFactory.FinalizeTimeStampAsicE 2: ASiC kontajner neobsahuje ASiCManifest pre daný manifestGUID.";
                    asic = null;
                    return 16;
                }

                // add
                timestamps.Add(Tools.NormalizeUri("META-INF/timestamp_" + manifestGUID + ".tst", true), timeStampToken);

                asic = createAsic();

                return 0;
            }
            catch (Exception ex)
            {
                errorMessage = "AsicFactory.FinalizeTimeStampAsicE 3: Neočakávaná chyba: " + ex.ToString();
                asic = null;
                return 101;
            }
        }

        /// <summary>
        /// Swaps the bytes of an existing signature or time-stamp file in a loaded container, found
        /// by exact key, and returns a freshly written ZIP; an unknown path gives 21. The new bytes
        /// stay in the collection, but the out parameter hides the field, so this.asic keeps the
        /// originally loaded bytes.
        /// </summary>
        [ComVisible(false)]
        public int ReplaceCMS(string signaturePathName, byte[] cms, out byte[] asic)
        {
            try
            {
                if (isInitialized == false)
                {
                    errorMessage = "AsicFactory.ReplaceCMS 1: Inicializácia bola neúspešná.";
                    asic = null;
                    return 102;
                }
                if (this.asic == null)
                {
                    errorMessage = "AsicFactory.ReplaceCMS 2: Nepovolený typ operácie.";
                    asic = null;
                    return 103;
                }

                if (cadesSignatures.ContainsKey(signaturePathName))
                {
                    cadesSignatures[signaturePathName] = cms;
                }
                else if (timestamps.ContainsKey(signaturePathName))
                {
                    timestamps[signaturePathName] = cms;
                }
                else
                {
                    errorMessage = "AsicFactory.GetCadesSignature 3: Podpis s\u00A0danou cestou (" + signaturePathName + ") neexistuje.";
                    asic = null;
                    return 21;
                }

                asic = createAsic();

                return 0;
            }
            catch (Exception ex)
            {
                errorMessage = "AsicFactory.ReplaceCMS 4: Neočakávaná chyba: " + ex.ToString();
                asic = null;
                return 101;
            }
        }

        #region Private methods

        /// <summary>
        /// Derives the container type from the parsed collections; asic only has to be non-null.
        /// Mixing CMS and XAdES files gives Unknown. CMS with any ASiCManifest gives ASiC_E_CMS,
        /// and CMS without manifests gives ASiC_S_CMS only for exactly one file named signature.p7s
        /// or timestamp.tst. XAdES containers go through a structure step, then a mimetype step,
        /// then a file-extension step.
        /// </summary>
        private AsicType getType()
        {
            if (asic == null)
            {
                throw new Exception("AsicFactory.getType 1: asic is null.");
            }

            // invalidny typ
            if ((cadesSignatures.Count > 0 || timestamps.Count > 0) && xadesSignatures.Count > 0)
            {
                return AsicType.Unknown;
            }

            // typ CAdES
            if ((cadesSignatures.Count > 0 || timestamps.Count > 0) && xadesSignatures.Count == 0)
            {
                // typ ASiC-E_CMS
                if (asicManifests.Count > 0)
                {
                    return AsicType.ASiC_E_CMS;
                }

                // typ ASiC-S_CMS
                if (containsOnlyCorrectAsicSSignatureFileName(cadesSignatures.Keys) && containsOnlyCorrectAsicSSignatureFileName(timestamps.Keys))
                {
                    // Example: signature.p7s plus timestamp.tst both pass the name check but count
                    // as two files, so the result is Unknown.
                    if (cadesSignatures.Count + timestamps.Count != 1)
                    {
                        return AsicType.Unknown;
                    }
                    return AsicType.ASiC_S_CMS;
                }
                return AsicType.Unknown;
            }

            // typ XADES
            if (cadesSignatures.Count == 0 && timestamps.Count == 0 && xadesSignatures.Count > 0)
            {
                AsicType type = AsicType.Unknown;

                // ASiC-E_XAdES
                // - viac dataObjectFiles
                // - viac xadesSignatures
                if (xadesSignatures.Count > 1 || dataObjectFiles.Count > 1)
                {
                    type = AsicType.ASiC_E_XAdES;
                }

                // moznost ASiC-S_XAdES
                // - jedna xades a jeden dataobject
                // - referencie dat neobsahuju URI
                if (xadesSignatures.Count == 1 && dataObjectFiles.Count == 1)
                {
                    bool existingDataObject = false;

                    // skontroluj referenciu:
                    XAdESSignaturesParser xadesParser = new XAdESSignaturesParser(Tools.CreateXmlDocument(xadesSignatures.Values.First()).OuterXml);
                    if (!xadesParser.IsInitialized)
                    {
                        throw new Exception("AsicFactory.getType 8: Nepodarilo sa spracovať XAdESSignatures: " + xadesParser.ErrorMessage);
                    }
                    foreach (XAdESSignaturesParser.Signature xadesSignature in xadesParser.Signatures)
                    {
                        if (xadesSignature.DataObjectRefs.Count != 1)
                        {
                            throw new Exception("AsicFactory.getType 2: Viac referencovanych suborov ako kontajner obsahuje.");
                        }
                        if (!string.IsNullOrWhiteSpace(xadesSignature.DataObjectRefs[0].Uri))
                        {
                            existingDataObject = true;
                            break;
                        }
                    }
                    if (!existingDataObject)
                    {
                        type = AsicType.ASiC_S_XAdES;
                    }
                }

                // The mimetype only confirms or fills in the type: asic-s accepts Unknown or
                // ASiC-S and sets ASiC-S, and asic-e does the same for ASiC-E. A contradiction
                // records a message and keeps the structural type. Example: two data files make
                // ASiC-E, and an asic-s mimetype then leaves ASiC-E with getType 3 in
                // errorMessage.
                bool validTypeByMimeType = true;
                // kontrola podla obsahu suboru mimetype, ak je to mozne
                if (!string.IsNullOrWhiteSpace(asicMimeType))
                {
                    switch (asicMimeType.ToLower())
                    {
                        case "application/vnd.etsi.asic-s+zip":
                            if (!(type == AsicType.Unknown || type == AsicType.ASiC_S_XAdES))
                            {
                                errorMessage = "AsicFactory.getType 3: Nekorektný obsah súboru mimetype.";
                                validTypeByMimeType = false;
                            }
                            else
                            {
                                type = AsicType.ASiC_S_XAdES;
                            }
                            break;
                        case "application/vnd.etsi.asic-e+zip":
                            if (!(type == AsicType.Unknown || type == AsicType.ASiC_E_XAdES))
                            {
                                errorMessage = "AsicFactory.getType 4: Nekorektný obsah súboru mimetype.";
                                validTypeByMimeType = false;
                            }
                            else
                            {
                                type = AsicType.ASiC_E_XAdES;
                            }
                            break;
                        default:
                            break;
                    }
                }

                // kontrola podla koncovky nazvu suboru, ak je to mozne
                if (!string.IsNullOrWhiteSpace(asicFileName))
                {
                    switch (Path.GetExtension(asicFileName).ToLower())
                    {
                        case ".scs":
                        case ".asics":
                            if (!(type == AsicType.Unknown || type == AsicType.ASiC_S_XAdES))
                            {
                                if (validTypeByMimeType)
                                {
                                    errorMessage = "AsicFactory.getType 5: Nekorektná koncovka v názve kontajnera.";
                                }
                            }
                            else
                            {
                                type = AsicType.ASiC_S_XAdES;
                            }
                            break;
                        case ".sce":
                        case ".asice":
                            if (!(type == AsicType.Unknown || type == AsicType.ASiC_E_XAdES))
                            {
                                if (validTypeByMimeType)
                                {
                                    errorMessage = "AsicFactory.getType 6: Nekorektná koncovka v názve kontajnera.";
                                }
                            }
                            else
                            {
                                type = AsicType.ASiC_E_XAdES;
                            }
                            break;
                        default:
                            break;
                    }
                }

                // ak sa typ nepodarilo zistit (Unknown) vratime ASiC_E_XAdES s chybovym popisom
                if (type == AsicType.Unknown)
                {
                    errorMessage = "AsicFactory.getType 7: Nie je špecifikovaný mimetype kontajnera.";
                    return AsicType.ASiC_E_XAdES;
                }

                return type;
            }
            // Reached only when the container has no CAdES signature, time stamp or XAdES file at
            // all.
            return AsicType.Unknown;
        }

        /// <summary>
        /// Decides whether a parsed container may be used at all: ASiC-S CMS needs exactly one data
        /// file, and ASiC-E CMS needs at least one ASiCManifest. Every other type, Unknown
        /// included, passes here and is judged by checkContainer, so an Unknown container still
        /// initializes and CheckContainer then returns 5.
        /// </summary>
        private bool checkCriticalPrereq(AsicType type)
        {
            bool pass = false;

            switch (type)
            {
                case AsicType.ASiC_S_CMS:
                    if (dataObjectFiles.Count == 1)
                    {
                        pass = true;
                    }
                    break;
                case AsicType.ASiC_E_CMS:
                    // pri ASiC-E_CMS je povinnost mat aspon 1 manifest
                    if (asicManifests.Count > 0)
                    {
                        pass = true;
                    }
                    break;
                case AsicType.ASiC_S_XAdES:
                    pass = true;
                    break;
                case AsicType.ASiC_E_XAdES:
                    pass = true;
                    break;
                default:
                    pass = true;
                    break;
            }

            return pass;
        }

        /// <summary>
        /// Runs the full structural check used by CheckContainer and by JoinContainers on each
        /// input. It returns 0 or the code of the first failing check, in the order the checks
        /// appear. It needs a loaded container (103 otherwise) and calls getType, so any message
        /// set there may be replaced by one below.
        /// </summary>
        private int checkContainer()
        {
            if (asic == null)
            {
                errorMessage = "AsicFactory.CheckContainer 1: Nepovolený typ operácie.";
                return 103;
            }

            // detekcia prinajmensom 2 roznych podpisov
            if ((cadesSignatures.Count > 0 || timestamps.Count > 0) && xadesSignatures.Count > 0)
            {
                errorMessage = "AsicFactory.CheckContainer 2: Kontajner neobsahuje len špecifikovaný typ podpisu XAdES/CMS.";
                return 5;
            }

            AsicType type = getType();
            switch (type)
            {
                case AsicType.ASiC_S_XAdES:
                case AsicType.ASiC_E_XAdES:
                    // validuj XmlSignatures
                    foreach (KeyValuePair<string, byte[]> xadesSignature in xadesSignatures)
                    {
                        XmlDocument xDoc = Tools.CreateXmlDocument(xadesSignature.Value);

                        // schemaValidation XAdESSignatures
                        string detail;
                        if (!schemaValidation(xDoc.OuterXml, Tools.GetXadesSignaturesSchema(), out detail))
                        {
                            errorMessage = "AsicFactory.CheckContainer 3: Súbor (" + xadesSignature.Key + ") nie je validný vzhľadom na XAdESSignatures schému. Detail: " + detail;
                            return 6;
                        }

                        // overenie dataObjectFiles referencovanych v xadesSignature.Value
                        XAdESSignaturesParser xadesParser = new XAdESSignaturesParser(Tools.CreateXmlDocument(xadesSignature.Value).OuterXml);
                        if (!xadesParser.IsInitialized)
                        {
                            throw new Exception("AsicFactory.CheckContainer 4: Nie je možné parsovať XAdES podpis: " + xadesParser.ErrorMessage);
                        }
                        foreach (XAdESSignaturesParser.Signature xadesSignature2 in xadesParser.Signatures)
                        {
                            foreach (XAdESSignaturesParser.DataObjectReference doRef in xadesSignature2.DataObjectRefs)
                            {
                                // overenie dataObjectFiles
                                if (!string.IsNullOrWhiteSpace(doRef.Uri) && !dataObjectFiles.Any(x => Tools.ComparePaths(x.Key, doRef.Uri)))
                                {
                                    errorMessage = "AsicFactory.CheckContainer 5: " + xadesSignature.Key + ": V kontajneri chýba súbor (" + doRef.Uri + ").";
                                    return 8;
                                }
                                // ASiC_S_XAdES neobsahuje prave jeden dátový súbor.
                                if (type == AsicType.ASiC_S_XAdES && dataObjectFiles.Count != 1)
                                {
                                    errorMessage = "AsicFactory.CheckContainer 16: ASiC-S neobsahuje prave jeden dátový súbor.";
                                    return 2;
                                }
                            }
                        }
                    }

                    // Check ASiC-E manifest.xml
                    if (type == AsicType.ASiC_E_XAdES)
                    {
                        // overenie existencie manifest
                        if (manifest == null)
                        {
                            errorMessage = "AsicFactory.CheckContainer 6: ASiC kontajner neobsahuje manifest.xml";
                            return 17;
                        }

                        // schemaValidation manifest.xml
                        XmlDocument manifestXml = Tools.CreateXmlDocument(manifest);
                        string detail;
                        if (!schemaValidation(manifestXml.OuterXml, Tools.GetOdfManifestSchema(), out detail))
                        {
                            errorMessage = "AsicFactory.CheckContainer 7: manifest.xml nie je validný vzhľadom na schému. Detail: " + detail;
                            return 18;
                        }

                        OdfManifest asicManifest = new OdfManifest(manifest);
                        // overenie, ze manifest obsahuje referencie na vsetky subory v kontajneri mimo META-INF
                        foreach (string dataObjectUri in dataObjectFiles.Keys)
                        {
                            if (!asicManifest.FileEntries.Exists(x => Tools.ComparePaths(x.FullPath, dataObjectUri)))
                            {
                                errorMessage = "AsicFactory.CheckContainer 8: manifest.xml nereferencuje všetky súbory mimo adresára META-INF.";
                                return 19;
                            }
                        }
                        // overenie, ze manifest obsahuje referenciu na korenovy element kontajnera
                        if (!asicManifest.FileEntries.Exists(x => x.FullPath == "/"))
                        {
                            errorMessage = "AsicFactory.CheckContainer 8.1: manifest.xml neobsahuje korektný element <file-entry> pre koreňový element kontajnera.";
                            return 23;
                        }
                        // overenie, ze manifest neobsahuje referenciu na sam seba
                        if (asicManifest.FileEntries.Exists(x => Tools.ComparePaths(x.FullPath, "META-INF/manifest.xml")))
                        {
                            errorMessage = "AsicFactory.CheckContainer 10: manifest.xml referencuje sám seba.";
                            return 20;
                        }
                        // overenie duplicit v referenciach
                        if (asicManifest.FileEntries.Count != asicManifest.FileEntries.Select(x => x.FullPath).Distinct().Count())
                        {
                            errorMessage = "AsicFactory.CheckContainer 10.1: manifest.xml obsahuje duplicity v položkách <file-entry>.";
                            return 27;
                        }
                    }
                    break;
                case AsicType.ASiC_E_CMS:
                    // For ASiC-E CMS, every ASiCManifest is schema-checked (7), and its
                    // SigReference must be an exact key among the signatures or time stamps (8).
                    // Each of its data references must match a data file by ComparePaths (8). The
                    // referenced file name must contain signature before .p7s or timestamp before
                    // .tst (26).
                    foreach (KeyValuePair<string, byte[]> asicManifest in asicManifests)
                    {
                        XmlDocument xDoc = Tools.CreateXmlDocument(asicManifest.Value);

                        // schemaValidation SignatureFile
                        string detail;
                        if (!schemaValidation(xDoc.OuterXml, Tools.GetAsicManifestSchema(), out detail))
                        {
                            errorMessage = "AsicFactory.CheckContainer 11: Súbor (" + asicManifest.Key + ") nie je validný vzhľadom na ASiCManifest schému. Detail: " + detail;
                            return 7;
                        }

                        // overenie podpisovych suborov
                        AsicManifest asicMan = new AsicManifest(asicManifest.Value);
                        if (!cadesSignatures.ContainsKey(asicMan.SigReference.Uri) && !timestamps.ContainsKey(asicMan.SigReference.Uri))
                        {
                            errorMessage = "AsicFactory.CheckContainer 12a: " + asicManifest.Key + ": V kontajneri chýba súbor '" + asicMan.SigReference.Uri + "'. ";
                            return 8;
                        }

                        // overenie dataObjectFiles
                        foreach (AsicManifest.DataObjectReference dataObjRef in asicMan.DataObjectReferences)
                        {
                            if (!dataObjectFiles.Any(x => Tools.ComparePaths(x.Key, dataObjRef.Uri)))
                            {
                                errorMessage = "AsicFactory.CheckContainer 12b: " + asicManifest.Key + ": V kontajneri chýba súbor '" + dataObjRef.Uri + "'. ";
                                return 8;
                            }
                        }

                        // overenie nazvov podpisovych suborov
                        Regex regexSigMnam = new Regex(@".*signature.*\.p7s");
                        Regex regexTimeStampMnam = new Regex(@".*timestamp.*\.tst");
                        string sigReferenceLower = Path.GetFileName(asicMan.SigReference.Uri).ToLower();
                        if (!regexSigMnam.IsMatch(sigReferenceLower) && !regexTimeStampMnam.IsMatch(sigReferenceLower))
                        {
                            errorMessage = "AsicFactory.CheckContainer 13: Manifest " + asicManifest.Key + " odkazuje na signature/timestamp s chybným názvom: '" + sigReferenceLower + "'.";
                            return 26;
                        }
                    }
                    break;
                case AsicType.ASiC_S_CMS:
                    // detekuj viac podpisovych suborov
                    if (cadesSignatures.Count + timestamps.Count > 1)
                    {
                        errorMessage = "AsicFactory.CheckContainer 14: ASiC-S obsahuje viacero podpisových súborov.";
                        return 3;
                    }
                    // detekuj viac suborov
                    if (dataObjectFiles.Count != 1)
                    {
                        errorMessage = "AsicFactory.CheckContainer 15: ASiC-S neobsahuje prave jeden dátový súbor.";
                        return 2;
                    }
                    break;
                // Unknown comes from a container with no signature files, or from CMS files
                // without manifests that are not a single signature.p7s or timestamp.tst.
                case AsicType.Unknown:
                    errorMessage = "AsicFactory.CheckContainer 2a: Kontajner neobsahuje len špecifikovaný typ podpisu XAdES/CMS.";
                    return 5;
            }

            return 0;
        }

        /// <summary>
        /// Builds the AsicInfo report. Every data file starts in the unsigned list, with a MIME
        /// type guessed from its extension and its content in Base64. Each file a signature
        /// references moves to that signature's signed list. numOfSign counts signature files,
        /// while SignatureInfoList gets one entry per CMS signer or per XAdES signature: one
        /// signature.p7s with two signers gives numOfSign 1 and two entries.
        /// </summary>
        private AsicInfo getInfo()
        {
            if (asic == null)
            {
                throw new Exception("getInfo 1: Nepovolený typ operácie.");
            }

            // ziskaj informacie o ASiC
            AsicType type = getType();

            int numOfSign = 0;
            List<SignatureInfo> signatureInfoList = new List<SignatureInfo>();
            List<UnsignedObjectInfo> unsignedObjectInfoList = new List<UnsignedObjectInfo>();
            // An Unknown container yields an empty report that carries only the type and file
            // name.
            if (type == AsicType.Unknown)
            {
                return new AsicInfo(type, asicFileName, numOfSign, signatureInfoList, unsignedObjectInfoList);
            }

            // nastav defaultne vsetky dataObjectFiles ako UnsignedObjectInfo
            foreach (KeyValuePair<string, byte[]> dataObjectFile in dataObjectFiles)
            {
                unsignedObjectInfoList.Add(new UnsignedObjectInfo(dataObjectFile.Key, MimeTypes.GetMimeType(Path.GetExtension(dataObjectFile.Key)), Convert.ToBase64String(dataObjectFile.Value)));
            }

            // rozlisuj podla typu
            switch (type)
            {
                case AsicType.ASiC_S_CMS:
                case AsicType.ASiC_E_CMS:
                    // Signature files and time-stamp files are counted together.
                    numOfSign = cadesSignatures.Count + timestamps.Count;

                    // ak absentuje asicManifests, ide o ASiC-S
                    if (asicManifests.Count == 0)
                    {
                        List<SignedObjectInfo> signedObjectInfoList = new List<SignedObjectInfo>();
                        // supportuje len kontrolu ASiC-S
                        if (dataObjectFiles.Count != 1)
                        {
                            throw new Exception("getInfo 2: Príliš veľa podpísaných dátových objektov v ASiC-S.");
                        }
                        string cmsFileName;
                        byte[] cms;
                        // A signature file takes precedence over a time-stamp token when both
                        // exist.
                        if (cadesSignatures.Count > 0)
                        {
                            cmsFileName = cadesSignatures.Keys.First();
                            cms = cadesSignatures.Values.First();

                        }
                        else if (timestamps.Count > 0)
                        {
                            cmsFileName = timestamps.Keys.First();
                            cms = timestamps.Values.First();
                        }
                        else
                        {
                            throw new Exception("getInfo 2a: Neplatný formát ASiC_S_CMS.");
                        }
                        CAdESParser cadesParser = new CAdESParser(cms);
                        if (!cadesParser.IsInitialized())
                        {
                            throw new Exception("getInfo 2b: Nie je možné parsovať CAdES podpis: " + cadesParser.ErrorMessage);
                        }
                        int version;
                        DateTime? signingDateTime;
                        string contentType;
                        string signedContentDigestAlg;
                        string messageDigestAlg;
                        string messageDigest;
                        string signedContentIdentifierAttr;
                        string signaturePolicyIdAttr;
                        string signingCertFingerprintAlg;
                        string signingCertFingerprint;
                        cadesParser.GetSignerInfoParameters(0, out version, out contentType, out signedContentDigestAlg, out signingDateTime, out messageDigestAlg, out messageDigest, out signedContentIdentifierAttr, out signaturePolicyIdAttr, out signingCertFingerprintAlg, out signingCertFingerprint);

                        signedObjectInfoList.Add(new SignedObjectInfo(dataObjectFiles.Keys.First(), MimeTypes.GetMimeType(Path.GetExtension(dataObjectFiles.Keys.First())), Convert.ToBase64String(dataObjectFiles.Values.First())));
                        unsignedObjectInfoList.Clear();

                        // Each signer info in the CMS adds its own entry with its own certificate,
                        // and all entries share the same path and signed list.
                        long count = cadesParser.GetSignerInfoCount();
                        for (int i = 0; i < count; i++)
                        {
                            signatureInfoList.Add(new SignatureInfo(cmsFileName, signedObjectInfoList, cadesParser.GetSigningCertificate(i)));
                        }
                    }
                    // obsahuje asicManifest
                    else
                    {
                        // With ASiCManifests, each manifest adds the objects it lists to the
                        // signature file named by its SigReference. A manifest that points to
                        // neither a signature nor a time stamp adds nothing.
                        foreach (KeyValuePair<string, byte[]> manifests in asicManifests)
                        {
                            List<SignedObjectInfo> signedObjectInfoList = new List<SignedObjectInfo>();

                            AsicManifest manifestStr = new AsicManifest(manifests.Value);

                            if (cadesSignatures.Any(x => Tools.ComparePaths(x.Key, manifestStr.SigReference.Uri)))
                            {
                                foreach (AsicManifest.DataObjectReference dataObjRef in manifestStr.DataObjectReferences)
                                {
                                    if (!dataObjectFiles.Any(x => Tools.ComparePaths(x.Key, dataObjRef.Uri)))
                                    {
                                        throw new Exception("getInfo 3: Referencovaný dátový súbor '" + dataObjRef.Uri + "' nebol nájdený.");
                                    }

                                    // The MIME type from the manifest wins; a blank one falls back
                                    // to the extension lookup.
                                    string mimeType = dataObjRef.MimeType;
                                    if (string.IsNullOrWhiteSpace(mimeType))
                                    {
                                        mimeType = MimeTypes.GetMimeType(Path.GetExtension(dataObjRef.Uri));
                                    }

                                    signedObjectInfoList.Add(new SignedObjectInfo(dataObjRef.Uri, mimeType, Convert.ToBase64String(dataObjectFiles[dataObjRef.Uri])));
                                    if (unsignedObjectInfoList.Exists(x => Tools.ComparePaths(x.ObjectPathName, dataObjRef.Uri)))
                                    {
                                        unsignedObjectInfoList.Remove(unsignedObjectInfoList.First(x => Tools.ComparePaths(x.ObjectPathName, dataObjRef.Uri)));
                                    }
                                }

                                if (signedObjectInfoList.Count == 0)
                                {
                                    throw new Exception("getInfo 4: Žiadny podpísaný dátový objekt.");
                                }

                                // spracuj CAdEs parser
                                CAdESParser cadesParser = new CAdESParser(cadesSignatures[manifestStr.SigReference.Uri]);
                                if (!cadesParser.IsInitialized())
                                {
                                    throw new Exception("getInfo 5: Nie je možné parsovať CAdES podpis: " + cadesParser.ErrorMessage);
                                }
                                long count = cadesParser.GetSignerInfoCount();
                                for (int i = 0; i < count; i++)
                                {
                                    signatureInfoList.Add(new SignatureInfo(manifestStr.SigReference.Uri, signedObjectInfoList, cadesParser.GetSigningCertificate(i)));
                                }
                            }
                            else if (timestamps.Any(x => Tools.ComparePaths(x.Key, manifestStr.SigReference.Uri)))
                            {
                                // Time-stamp manifests keep their MIME types as written, without
                                // the extension fallback used for signatures.
                                foreach (AsicManifest.DataObjectReference dataObjRef in manifestStr.DataObjectReferences)
                                {
                                    signedObjectInfoList.Add(new SignedObjectInfo(dataObjRef.Uri, dataObjRef.MimeType, Convert.ToBase64String(dataObjectFiles[dataObjRef.Uri])));
                                    if (unsignedObjectInfoList.Exists(x => Tools.ComparePaths(x.ObjectPathName, dataObjRef.Uri)))
                                    {
                                        unsignedObjectInfoList.Remove(unsignedObjectInfoList.First(x => Tools.ComparePaths(x.ObjectPathName, dataObjRef.Uri)));
                                    }
                                }
                                if (signedObjectInfoList.Count == 0)
                                {
                                    throw new Exception("getInfo 7: Žiadny podpísaný dátový objekt.");
                                }
                                // The token's generation time is recorded as UTC, and the
                                // CAdESParser supplies the certificate of signer 0.
                                TimeStampToken timeStampToken = new TimeStampToken(new CmsSignedData(CmsUtilities.ReadContentInfo(timestamps[manifestStr.SigReference.Uri])));

                                // spracuj CAdEs parser - overenie formátu
                                CAdESParser cadesParser = new CAdESParser(timestamps[manifestStr.SigReference.Uri]);
                                if (!cadesParser.IsInitialized())
                                {
                                    throw new Exception("getInfo 8: Nie je možné parsovať časovú pečiatku: " + cadesParser.ErrorMessage);
                                }

                                signatureInfoList.Add(new SignatureInfo(manifestStr.SigReference.Uri, signedObjectInfoList, cadesParser.GetSigningCertificate(0), DateTime.SpecifyKind(timeStampToken.TimeStampInfo.GenTime, DateTimeKind.Utc)));
                            }
                        }
                    }

                    break;
                case AsicType.ASiC_S_XAdES:
                case AsicType.ASiC_E_XAdES:
                    // numOfSign counts XAdES files. Each file can hold several signatures, and
                    // each one becomes its own SignatureInfo.
                    numOfSign = xadesSignatures.Count;

                    foreach (KeyValuePair<string, byte[]> xadesSignature in xadesSignatures)
                    {
                        XAdESSignaturesParser xadesParser = new XAdESSignaturesParser(Tools.CreateXmlDocument(xadesSignature.Value).OuterXml);
                        if (!xadesParser.IsInitialized)
                        {
                            throw new Exception("getInfo 9: Nie je možné parsovať XAdES podpis: " + xadesParser.ErrorMessage);
                        }

                        foreach (XAdESSignaturesParser.Signature xadesSignature2 in xadesParser.Signatures)
                        {
                            List<SignedObjectInfo> signedObjectInfoList = new List<SignedObjectInfo>();

                            foreach (XAdESSignaturesParser.DataObjectReference doRef in xadesSignature2.DataObjectRefs)
                            {
                                if (!string.IsNullOrWhiteSpace(doRef.Uri))
                                {
                                    if (!dataObjectFiles.Any(x => Tools.ComparePaths(x.Key, doRef.Uri)))
                                    {
                                        throw new Exception("getInfo 10: Referencovaný dátový súbor '" + doRef.Uri + "' nebol nájdený.");
                                    }

                                    // The content comes from the first data file whose key matches
                                    // the reference by ComparePaths.
                                    string cs = Convert.ToBase64String(dataObjectFiles.First(x => Tools.ComparePaths(x.Key, doRef.Uri)).Value);

                                    signedObjectInfoList.Add(new SignedObjectInfo(doRef.ObjectIdentifier, doRef.Uri, doRef.Description, doRef.MimeType, cs, doRef.Encoding));
                                    if (unsignedObjectInfoList.Exists(x => Tools.ComparePaths(x.ObjectPathName, doRef.Uri)))
                                    {
                                        unsignedObjectInfoList.Remove(unsignedObjectInfoList.First(x => Tools.ComparePaths(x.ObjectPathName, doRef.Uri)));
                                    }
                                }
                                else
                                {
                                    // supportuje len kontrolu ASiC-S
                                    if (dataObjectFiles.Count != 1)
                                    {
                                        throw new Exception("getInfo 13: Príliš veľa podpísaných dátových objektov v ASiC-S.");
                                    }
                                    // A reference without URI binds to the only data file, so the
                                    // whole content counts as signed and the unsigned list is
                                    // cleared.
                                    signedObjectInfoList.Add(new SignedObjectInfo(doRef.ObjectIdentifier, string.IsNullOrWhiteSpace(doRef.Uri) ? dataObjectFiles.Keys.First() : doRef.Uri, doRef.Description, doRef.MimeType, Convert.ToBase64String(dataObjectFiles.Values.First()), doRef.Encoding));
                                    unsignedObjectInfoList.Clear();
                                }
                            }

                            if (signedObjectInfoList.Count == 0)
                            {
                                throw new Exception("getInfo 11: Žiadny podpísaný dátový objekt.");
                            }

                            // XAdES entries take signature Id, version and product info from the
                            // parser, with the XAdES file path as the signature path.
                            signatureInfoList.Add(new SignatureInfo(xadesSignature2.SignatureId, xadesSignature2.SignatureVersion, xadesSignature2.ProductInfos, xadesSignature.Key, signedObjectInfoList, xadesSignature2.SigningCertificate));
                        }
                    }
                    break;
                default:
                    break;
            }

            return new AsicInfo(type, asicFileName, numOfSign, signatureInfoList, unsignedObjectInfoList);
        }

        /// <summary>
        /// Sorts every ZIP entry by its normalized path. Under a META-INF prefix, the lowercased
        /// file name is tested in order: signatures*.xml as XAdES with BOM removed, signature*.p7s
        /// as CAdES, timestamp*.tst as time stamp, asicmanifest*.xml as ASiCManifest, and exactly
        /// manifest.xml as the ODF manifest. Anything else there is dropped. Outside META-INF, a
        /// file named mimetype sets asicMimeType, and every other named entry becomes a data
        /// object. A repeated path makes Dictionary.Add throw, which fails the load.
        /// </summary>
        private void parseAsic()
        {
            if (asic == null)
            {
                throw new Exception("parseAsic 1: Nepovolený typ operácie.");
            }

            // The whole container is read from memory, and each entry is extracted into its own
            // stream and copied out with ToArray.
            ZipStorer zip = ZipStorer.Open(new MemoryStream(asic), FileAccess.Read);
            List<ZipStorer.ZipFileEntry> dir = zip.ReadCentralDir();

            foreach (ZipStorer.ZipFileEntry entry in dir)
            {
                MemoryStream strm = new MemoryStream();
                zip.ExtractFile(entry, strm);
                strm.Position = 0;
                strm.Flush();

                // The META-INF test uses the full normalized path and is case-sensitive, while the
                // name patterns use the lowercased last segment.
                string normFileNameInZip = Tools.NormalizeUri(entry.FilenameInZip, true);
                string fileNameInZipLower = Path.GetFileName(normFileNameInZip).ToLower();
                if (normFileNameInZip.StartsWith("META-INF"))
                {
                    // xades signature
                    Regex regexXAdESMnam = new Regex(@".*signatures.*\.xml");
                    if (regexXAdESMnam.IsMatch(fileNameInZipLower))
                    {
                        // odstran BOM ak je
                        xadesSignatures.Add(normFileNameInZip, Tools.RemoveBOM(strm.ToArray()));
                        strm.Close();
                        continue;
                    }

                    // CAdES podpis p7s
                    Regex regexSigMnam = new Regex(@".*signature.*\.p7s");
                    if (regexSigMnam.IsMatch(fileNameInZipLower))
                    {
                        cadesSignatures.Add(normFileNameInZip, strm.ToArray());
                        strm.Close();
                        continue;
                    }

                    // casova peciatka tst
                    Regex regexTimeStampMnam = new Regex(@".*timestamp.*\.tst");
                    if (regexTimeStampMnam.IsMatch(fileNameInZipLower))
                    {
                        timestamps.Add(normFileNameInZip, strm.ToArray());
                        strm.Close();
                        continue;
                    }

                    // asicManifest.xml
                    Regex regexAsicFileMnfst = new Regex(@"asicmanifest.*\.xml");
                    if (regexAsicFileMnfst.IsMatch(fileNameInZipLower))
                    {
                        asicManifests.Add(normFileNameInZip, strm.ToArray());
                        strm.Close();
                        continue;
                    }

                    // Assigned rather than added, so when several META-INF entries are named
                    // manifest.xml, the last one read is kept.
                    if (fileNameInZipLower == "manifest.xml")
                    {
                        manifest = Tools.RemoveBOM(strm.ToArray());
                        strm.Close();
                        continue;
                    }
                    strm.Close();
                    continue;

                }

                if (fileNameInZipLower == "mimetype")
                {
                    // Matched by file name in any folder, and trimmed and lowercased so getType
                    // can compare it directly.
                    asicMimeType = System.Text.Encoding.UTF8.GetString(strm.ToArray()).Trim().ToLower();
                    strm.Close();
                    continue;
                }

                // Entries whose file-name part is blank are skipped and never count as data
                // objects.
                if (!string.IsNullOrWhiteSpace(Path.GetFileName(normFileNameInZip)))
                {
                    // dataObjectFiles
                    dataObjectFiles.Add(normFileNameInZip, strm.ToArray());
                    strm.Close();
                    continue;
                }
            }
            zip.Close();
        }

        /// <summary>
        /// Validates an XML string against an XSD string and reports problems in errorDetail. The
        /// XML-DSig schema is imported into the given schema so that references to ds elements
        /// resolve without any resolver. The root element's namespace is compared with the schema's
        /// target namespace first, so a document of the wrong kind fails with one message instead
        /// of a list of errors. Errors arrive through settings_ValidationEventHandler and are
        /// gathered in the shared fields reset at the top.
        /// </summary>
        private bool schemaValidation(string xml, string xsd, out string errorDetail)
        {
            errorDetail = "";
            validationResult = true;
            validationErrorMessage = "";

            XmlTextReader rXml = new XmlTextReader(xml, XmlNodeType.Element, null);
            rXml.Normalization = true;
            // With no resolver, external DTDs or schema locations named by the document are not
            // fetched.
            rXml.XmlResolver = null;

            XmlTextReader rXsd = new XmlTextReader(xsd, XmlNodeType.Element, null);
            rXsd.Normalization = true;
            XmlTextReader rDsXsd = new XmlTextReader(Tools.GetDsSchema(), XmlNodeType.Element, null);


            XmlSchema s = XmlSchema.Read(rXsd, null);
            XmlSchema sDs = XmlSchema.Read(rDsXsd, null);

            XmlDocument doc = new XmlDocument();
            doc.Load(rXml);

            // A root without a namespace reports an empty string, so it fails against any schema
            // that has a target namespace.
            if (doc.DocumentElement.NamespaceURI != null)
            {
                if (doc.DocumentElement.NamespaceURI != s.TargetNamespace)
                {
                    errorDetail = "XmlBpVisualizer.ProcessData 4: Different namespaces: XML document namespace '" + doc.DocumentElement.NamespaceURI + "' != XSD schema namespace '" + s.TargetNamespace + "'";
                    return false;
                }
            }

            XmlReaderSettings settings = new XmlReaderSettings();
            settings.ValidationType = ValidationType.Schema;
            settings.ConformanceLevel = System.Xml.ConformanceLevel.Auto;
            settings.ValidationFlags |= XmlSchemaValidationFlags.ReportValidationWarnings;
            settings.ValidationEventHandler += new ValidationEventHandler(settings_ValidationEventHandler);
            settings.Schemas.XmlResolver = null;

            XmlSchemaImport import = new XmlSchemaImport();
            import.Namespace = AsicFactoryBase.DsNs;
            import.Schema = sDs;


            s.Includes.Add(import);
            settings.Schemas.Add(s);

            // The validating reader is built on a fresh text reader because doc.Load consumed the
            // first one. Reading to the end raises every validation event.
            using (XmlReader reader = XmlReader.Create(new XmlTextReader(xml, XmlNodeType.Element, null) { XmlResolver = null }, settings))
            {
                do { } while (reader.Read());
            }

            if (!validationResult)
            {
                errorDetail = "AsicFactory.schemaValidation 1: validation error. " + Environment.NewLine + validationErrorMessage;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Only errors clear validationResult; warnings, although requested through
        /// ReportValidationWarnings, are ignored. Messages accumulate one per line.
        /// </summary>
        private void settings_ValidationEventHandler(object sender, ValidationEventArgs e)
        {
            if (e.Severity == XmlSeverityType.Error)
            {
                validationResult = false;
                validationErrorMessage += e.Message + Environment.NewLine;
            }
        }

        /// <summary>
        /// True when every name, ignoring folders and case, is exactly signature.p7s or
        /// timestamp.tst. An empty collection passes, which lets getType check both CMS collections
        /// together.
        /// </summary>
        private bool containsOnlyCorrectAsicSSignatureFileName(ICollection<string> fileNames)
        {
            foreach (string fileName in fileNames)
            {
                if (Path.GetFileName(fileName).ToLower() != "signature.p7s" && Path.GetFileName(fileName).ToLower() != "timestamp.tst")
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns true as soon as a path present in both collections, matched by exact key, holds
        /// different bytes. Paths present in only one collection are ignored.
        /// </summary>
        protected bool containsDiffFilesWithSameName(Dictionary<string, byte[]> fileCollectionA, Dictionary<string, byte[]> fileCollectionB)
        {
            foreach (string matchingUri in fileCollectionA.Keys.Intersect(fileCollectionB.Keys).ToList())
            {
                if (!Tools.CompareByteArrays(fileCollectionA[matchingUri], fileCollectionB[matchingUri]))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Compares two transform lists ignoring order: the counts must be equal and every
        /// algorithm of A must appear in B. Example: [c14n, enveloped] and [enveloped, c14n] count
        /// as equal.
        /// </summary>
        private bool compareTransformAlgs(List<string> transformAlgsA, List<string> transformAlgsB)
        {
            // the same size
            if (transformAlgsA.Count != transformAlgsB.Count)
            {
                return false;
            }

            // anything in A must be in B
            foreach (string a in transformAlgsA)
            {
                if (!transformAlgsB.Contains(a))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Join rules: Unknown or ASiC-S CMS never joins, and two ASiC-E CMS containers join.
        /// ASiC-E CMS never joins a XAdES container, while any two XAdES containers, S or E, join.
        /// </summary>
        private bool joinableContainers(AsicType asicAType, AsicType asicBType)
        {
            if (asicAType == AsicType.Unknown || asicBType == AsicType.Unknown)
            {
                return false;
            }

            if (asicAType == AsicType.ASiC_S_CMS || asicBType == AsicType.ASiC_S_CMS)
            {
                return false;
            }

            if (asicAType == AsicType.ASiC_E_CMS && asicBType == AsicType.ASiC_E_CMS)
            {
                return true;
            }


            if (asicAType == AsicType.ASiC_E_CMS || asicBType == AsicType.ASiC_E_CMS)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Writes the current collections into a new in-memory ZIP and returns its bytes. The
        /// mimetype entry goes first and uncompressed, as ASiC containers require. The remaining
        /// entries are deflated in a fixed order: data files, CAdES signatures, XAdES files,
        /// ASiCManifests, time stamps and finally manifest.xml. Each entry is stamped with the
        /// current local time, so two calls on the same content give different bytes.
        /// </summary>
        protected byte[] createAsic()
        {
            MemoryStream outStrm = new MemoryStream();
            ZipStorer zip = ZipStorer.Create(outStrm, "");
            MemoryStream buff = null;

            // Prida mime typ
            buff = new MemoryStream(System.Text.ASCIIEncoding.UTF8.GetBytes(asicMimeType));
            // asicMimeType must be set before this point, because its UTF-8 bytes become the entry
            // content.
            zip.AddStream(ZipStorer.Compression.Store, "mimetype", buff, DateTime.Now, "mimetype");

            // Prida dataObjectFiles
            foreach (KeyValuePair<string, byte[]> dataObjectFile in dataObjectFiles)
            {
                buff = new MemoryStream(dataObjectFile.Value);
                zip.AddStream(ZipStorer.Compression.Deflate, dataObjectFile.Key, buff, DateTime.Now, "");
            }

            // Prida cadesSignatures
            foreach (KeyValuePair<string, byte[]> cadesSignature in cadesSignatures)
            {
                buff = new MemoryStream(cadesSignature.Value);
                zip.AddStream(ZipStorer.Compression.Deflate, cadesSignature.Key, buff, DateTime.Now, "");
            }

            // Prida xadesSignatures
            foreach (KeyValuePair<string, byte[]> xadesSignature in xadesSignatures)
            {
                buff = new MemoryStream(xadesSignature.Value);
                zip.AddStream(ZipStorer.Compression.Deflate, xadesSignature.Key, buff, DateTime.Now, "");
            }

            // Prida asicManifests
            foreach (KeyValuePair<string, byte[]> asicManifest in asicManifests)
            {
                buff = new MemoryStream(asicManifest.Value);
                zip.AddStream(ZipStorer.Compression.Deflate, asicManifest.Key, buff, DateTime.Now, "");
            }

            // Prida timestamps
            foreach (KeyValuePair<string, byte[]> timestamp in timestamps)
            {
                buff = new MemoryStream(timestamp.Value);
                zip.AddStream(ZipStorer.Compression.Deflate, timestamp.Key, buff, DateTime.Now, "");
            }

            // Prida manifest
            if (manifest != null)
            {
                buff = new MemoryStream(manifest);
                // The ODF manifest is always written at META-INF/manifest.xml, whatever path it
                // was read from.
                zip.AddStream(ZipStorer.Compression.Deflate, "META-INF/manifest.xml", buff, DateTime.Now, "");
            }

            zip.Close();

            return outStrm.ToArray();
        }
        #endregion
    }
}
