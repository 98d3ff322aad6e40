/*
 * Reads an ASiC container, a ZIP package given as bytes or Base64. It sorts the entries into CMS
 * signatures, CMS timestamps, XAdES signatures, ASiC manifests, a container manifest, the mimetype
 * and plain data files, and works out the container type from that mix. Every loader resets all
 * per-container state, runs ExtractEntries, then runs InitializeType and IsTypeConsistent to set
 * the loaded flag; any failure is caught and kept as text in lastError. The public query methods
 * refuse to run until that flag is set and report results as integer codes or null, with details
 * in lastError. The update methods replace one signature entry's bytes in the in-memory
 * dictionaries and repack the kept entries through BuildContainer.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Reflection;

namespace Lorbenia.Beldebex.DViewerCore.Utils
{
    internal sealed partial class AsicFactory
    {
        /// <summary>
        /// Each of these five values is resolved through StringResources.frz once, when the type is
        /// first initialized, and is public so other code can read it.
        /// </summary>
        public static readonly string SharedStringOne = StringResources.frz(1964100223);
        public static readonly string SharedStringTwo = StringResources.frz(1964100119);
        public static readonly string SharedStringThree = StringResources.frz(1964100302);
        public static readonly string SharedStringFour = StringResources.frz(1964100326);
        public static readonly string SharedStringFive = StringResources.frz(1964100269);
        public AsicFactory()
        {
        }
        /// <summary>
        /// Set only after a load finishes extraction and passes the type check, or by MarkLoaded.
        /// ValidateContainer, GetContainerInfo, GetSignatureData and both update methods return
        /// early while it is false.
        /// </summary>
        private bool isInitialized = false;
        /// <summary>
        /// Loaders reset this, but the query methods write it only on failure, so after a
        /// successful call it can still hold an earlier message.
        /// </summary>
        private string lastError = string.Empty;

        private bool isComprehensiveMode = false;
        /// <summary>
        /// Bytes of the entry under the prefix ExtractEntries checks whose name equals its fixed
        /// manifest name. ValidateStructure requires it for ASiC-E XAdES, and BuildContainer writes
        /// it back last under its own fixed name.
        /// </summary>
        private byte[] manifestBytes = null;
        /// <summary>
        /// Optional outer file name given to the WithName loaders; InitializeType uses only its
        /// extension, to confirm or choose between the two XAdES types.
        /// </summary>
        private string mimetypeFileName = null;

        /// <summary>
        /// Raw ZIP bytes of the loaded container; null means nothing is loaded, and InitializeType,
        /// ValidateStructure, ReadContainerInfo and the update methods all check for it.
        /// </summary>
        private byte[] containerBytes = null;
        /// <summary>
        /// All five dictionaries are keyed by the normalized entry path with its original case,
        /// while sorting into them uses the lowercased file name. Because ExtractEntries uses one
        /// if-else chain, an entry lands in at most one of them.
        /// </summary>
        private Dictionary<string, byte[]> cmsTimestampFiles = new Dictionary<string, byte[]>();
        private Dictionary<string, byte[]> cmsSignatureFiles = new Dictionary<string, byte[]>();
        private Dictionary<string, byte[]> xadesSignatureFiles = new Dictionary<string, byte[]>();
        private Dictionary<string, byte[]> asicManifestFiles = new Dictionary<string, byte[]>();
        private Dictionary<string, byte[]> dataFiles = new Dictionary<string, byte[]>();

        /// <summary>
        /// Text of the mimetype entry decoded as UTF-8; InitializeType compares its lowercase form
        /// with two fixed values to refine the XAdES type.
        /// </summary>
        private string mimetypeContent = string.Empty;
        /// <summary>
        /// These getters return the live dictionary, not a copy, so changes a caller makes appear
        /// in BuildContainer output. A later load replaces the field, so a reference taken earlier
        /// keeps pointing at the old dictionary.
        /// </summary>
        public Dictionary<string, byte[]> GetCmsSignatureFiles()
        {
            return cmsSignatureFiles;
        }
        public Dictionary<string, byte[]> GetCmsTimestampFiles()
        {
            return cmsTimestampFiles;
        }
        public Dictionary<string, byte[]> GetXadesSignatureFiles()
        {
            return xadesSignatureFiles;
        }
        public Dictionary<string, byte[]> GetDataFiles()
        {
            return dataFiles;
        }

        /// <summary>
        /// Sets the loaded flag without reading any container, so later calls run against whatever
        /// entries and container bytes are currently held; with nothing loaded they stop at their
        /// own null checks.
        /// </summary>
        public void MarkLoaded()
        {
            isInitialized = true;
        }

        /// <summary>
        /// Decodes the Base64 text and then loads it like LoadFromBytes. Invalid Base64 throws
        /// FormatException, which the catch turns into an unloaded state with the message in
        /// lastError, so no exception leaves this method.
        /// </summary>
        public void LoadFromBase64(string base64Encoded)
        {
            try
            {
                // Every field tied to one container is cleared before any parsing, so a failed
                // load never leaves entries from a previous container behind.
                isInitialized = false;
                lastError = string.Empty;

                isComprehensiveMode = false;
                containerBytes = null;
                mimetypeFileName = null;

                cmsTimestampFiles = new Dictionary<string, byte[]>();
                cmsSignatureFiles = new Dictionary<string, byte[]>();
                xadesSignatureFiles = new Dictionary<string, byte[]>();
                asicManifestFiles = new Dictionary<string, byte[]>();
                dataFiles = new Dictionary<string, byte[]>();

                manifestBytes = null;
                // mimetypeContent is set to null here, not to the empty string used at
                // construction. BuildContainer leaves the mimetype entry out when repacking a
                // container that had no mimetype entry.
                mimetypeContent = null;

                // A null argument is raised as an exception, so it takes the same catch path and
                // message as any other load failure.
                if (base64Encoded == null)
                {
                    throw new Exception(StringResources.frz(1964100461));
                }

                containerBytes = Convert.FromBase64String(base64Encoded);

                // ExtractEntries must run before InitializeType, because the type is read only
                // from the counts and names it fills in. A repeated entry path makes
                // Dictionary.Add throw here.
                ExtractEntries();

                // InitializeType may write lastError even when it returns a type, so a loaded
                // container can still carry a message. IsTypeConsistent then decides the flag; for
                // example, ASiC-S CMS with two data files gives false.
                isInitialized = IsTypeConsistent(InitializeType());
            }
            catch (Exception ex)
            {
                // The stored message is a fixed prefix followed by the exception's ToString text,
                // which includes its type and stack trace.
                isInitialized = false;
                lastError = StringResources.frz(1964100465) + ex.ToString();
            }
        }

        /// <summary>
        /// Same sequence as LoadFromBase64, but the given array itself is held as containerBytes.
        /// ExtractEntries copies every entry out with ToArray, so later reads use those copies.
        /// </summary>
        public void LoadFromBytes(byte[] asicFile)
        {
            try
            {
                isInitialized = false;
                lastError = string.Empty;

                isComprehensiveMode = false;
                containerBytes = null;
                mimetypeFileName = null;

                cmsTimestampFiles = new Dictionary<string, byte[]>();
                cmsSignatureFiles = new Dictionary<string, byte[]>();
                xadesSignatureFiles = new Dictionary<string, byte[]>();
                asicManifestFiles = new Dictionary<string, byte[]>();
                dataFiles = new Dictionary<string, byte[]>();

                manifestBytes = null;
                mimetypeContent = null;

                // Checked before any field is set from the input, so a null array leaves the
                // instance fully reset and unloaded.
                if (asicFile == null)
                {
                    throw new Exception(StringResources.frz(1964100461));
                }

                containerBytes = asicFile;

                ExtractEntries();

                isInitialized = IsTypeConsistent(InitializeType());
            }
            catch (Exception ex)
            {
                isInitialized = false;
                lastError = StringResources.frz(1964100465) + ex.ToString();
            }
        }

        /// <summary>
        /// Like LoadFromBytes, but it also keeps a non-blank outer file name whose extension
        /// InitializeType uses as an extra hint; a null or whitespace name is ignored and the field
        /// stays null.
        /// </summary>
        public void LoadFromBytesWithName(byte[] asicFile, string mimetypeFile)
        {
            try
            {
                isInitialized = false;
                lastError = string.Empty;

                isComprehensiveMode = false;
                containerBytes = null;
                mimetypeFileName = null;

                cmsTimestampFiles = new Dictionary<string, byte[]>();
                cmsSignatureFiles = new Dictionary<string, byte[]>();
                xadesSignatureFiles = new Dictionary<string, byte[]>();
                asicManifestFiles = new Dictionary<string, byte[]>();
                dataFiles = new Dictionary<string, byte[]>();

                manifestBytes = null;
                mimetypeContent = null;

                if (asicFile == null)
                {
                    throw new Exception(StringResources.frz(1964100461));
                }

                // The name is stored before ExtractEntries and InitializeType run, because
                // InitializeType reads it during this same load.
                if (!string.IsNullOrWhiteSpace(mimetypeFile))
                {
                    mimetypeFileName = mimetypeFile;
                }

                containerBytes = asicFile;

                ExtractEntries();

                isInitialized = IsTypeConsistent(InitializeType());
            }
            catch (Exception ex)
            {
                isInitialized = false;
                lastError = StringResources.frz(1964100465) + ex.ToString();
            }
        }

        /// <summary>
        /// Base64 counterpart of LoadFromBytesWithName; the name is stored before decoding, so
        /// InitializeType sees it once the entries are extracted.
        /// </summary>
        public void LoadFromBase64WithName(string asicFile, string mimetypeFile)
        {
            try
            {
                isInitialized = false;
                lastError = string.Empty;

                isComprehensiveMode = false;
                containerBytes = null;
                mimetypeFileName = null;

                cmsTimestampFiles = new Dictionary<string, byte[]>();
                cmsSignatureFiles = new Dictionary<string, byte[]>();
                xadesSignatureFiles = new Dictionary<string, byte[]>();
                asicManifestFiles = new Dictionary<string, byte[]>();
                dataFiles = new Dictionary<string, byte[]>();

                manifestBytes = null;
                mimetypeContent = null;

                if (asicFile == null)
                {
                    throw new Exception(StringResources.frz(1964100461));
                }

                if (!string.IsNullOrWhiteSpace(mimetypeFile))
                {
                    mimetypeFileName = mimetypeFile;
                }

                containerBytes = Convert.FromBase64String(asicFile);

                ExtractEntries();

                isInitialized = IsTypeConsistent(InitializeType());
            }
            catch (Exception ex)
            {
                isInitialized = false;
                lastError = StringResources.frz(1964100465) + ex.ToString();
            }
        }
        public bool IsLoaded()
        {
            return isInitialized;
        }

        /// <summary>
        /// Returns the message without clearing it, so it stays until the next load or failure
        /// overwrites it.
        /// </summary>
        public string GetErrorMessage()
        {
            return lastError;
        }

        /// <summary>
        /// Returns 102 when nothing is loaded, 101 when checking throws, and otherwise the code
        /// from ValidateStructure, where 0 means every check passed.
        /// </summary>
        public int ValidateContainer()
        {
            try
            {
                if (!isInitialized)
                {
                    lastError = StringResources.frz(1964100566);
                    return 102;
                }

                return ValidateStructure();
            }
            catch (Exception ex)
            {
                lastError = StringResources.frz(1964100689) + ex.ToString();
                return 101;
            }
        }

        /// <summary>
        /// Returns null both when nothing is loaded and when ReadContainerInfo throws, so callers
        /// can tell the two cases apart only through GetErrorMessage.
        /// </summary>
        public AsicInfo GetContainerInfo()
        {
            try
            {
                if (!isInitialized)
                {
                    lastError = StringResources.frz(1964100808);
                    return null;
                }

                return ReadContainerInfo();
            }
            catch (Exception ex)
            {
                lastError = StringResources.frz(1964100793) + ex.ToString();
                return null;
            }
        }

        /// <summary>
        /// Does not check the loaded flag and works out the type again from the current
        /// dictionaries on every call.
        /// </summary>
        public AsicType GetContainerType()
        {
            try
            {
                return InitializeType();
            }
            catch (Exception ex)
            {
                // A failure, such as no container being held, also clears the container bytes, so
                // later structure checks and updates report the container as missing.
                lastError = StringResources.frz(1964100955) + ex.ToString();
                containerBytes = null;
                return AsicType.Unknown;
            }
        }

        /// <summary>
        /// Gathers what is needed to check one CMS signature or timestamp: its bytes, its ASiC
        /// manifest for ASiC-E, and optionally the referenced data. Returns 0 on success, 102 when
        /// not loaded, 103 for non-CMS types, 21 when no signature matches, 15 when no manifest
        /// points at it, and 101 on exceptions; signatureData stays null except on success.
        /// </summary>
        public int GetSignatureData(string signatureUri, bool includeReferences, out AsicContainerData signatureData)
        {
            // The lookup carries the requested name into the predicate that Find uses below.
            SignatureLookup lookup = new SignatureLookup();
            lookup.SignatureFileName = signatureUri;
            try
            {
                signatureData = null;
                if (!isInitialized)
                {
                    lastError = StringResources.frz(1964100896);
                    return 102;
                }

                AsicType asicType = InitializeType();
                if (asicType != AsicType.ASiC_S_CMS && asicType != AsicType.ASiC_E_CMS)
                {
                    lastError = StringResources.frz(1964101029);
                    return 103;
                }

                // ReadContainerInfo rebuilds the full info on every call, so this parses every
                // signature in the container, not just the requested one.
                SignatureInfoAsic signatureInfo = ReadContainerInfo().GetSignatureInfoList().Find(lookup.Matches);
                if (signatureInfo == null)
                {
                    lastError = StringResources.frz(1964101221) + signatureUri + StringResources.frz(1964101158);
                    return 21;
                }

                List<ReferenceItem> references = null;
                if (includeReferences)
                {
                    references = new List<ReferenceItem>();
                    // Each reference's GetLocation value is decoded from Base64, so text that is
                    // not Base64 throws FormatException and ends in code 101.
                    foreach (SignatureFields reference in signatureInfo.GetReferences())
                    {
                        references.Add(new ReferenceItem(
                            reference.GetVersion(),
                            reference.GetTitle(),
                            Convert.FromBase64String(reference.GetLocation())));
                    }
                }

                // A signature entry is preferred over a timestamp entry; a name found in neither
                // dictionary throws KeyNotFoundException, which ends in code 101.
                byte[] signatureBytes = cmsSignatureFiles.ContainsKey(signatureUri) ? cmsSignatureFiles[signatureUri] : cmsTimestampFiles[signatureUri];
                byte[] asicManifest = null;
                if (asicType == AsicType.ASiC_E_CMS)
                {
                    // Every ASiC manifest is parsed, and the last one whose target equals
                    // signatureUri exactly, case included, wins. ASiC-S CMS skips this step and
                    // passes a null manifest.
                    foreach (KeyValuePair<string, byte[]> manifestFile in asicManifestFiles)
                    {
                        CmsSignature manifest = new CmsSignature(manifestFile.Value);
                        if (manifest.qhh().qhu() == signatureUri)
                        {
                            asicManifest = manifestFile.Value;
                        }
                    }

                    if (asicManifest == null)
                    {
                        lastError = StringResources.frz(1964101322);
                        return 15;
                    }
                }

                signatureData = new AsicContainerData(asicType, signatureBytes, asicManifest, references);
                return 0;
            }
            catch (Exception ex)
            {
                lastError = StringResources.frz(1964101267) + ex.ToString();
                signatureData = null;
                return 101;
            }
        }

        /// <summary>
        /// Builds a text from fixed resource strings around the executing assembly's version; any
        /// failure gives null instead of an exception.
        /// </summary>
        public string BuildVersionString()
        {
            try
            {
                string componentInfo = StringResources.frz(1964101388) + StringResources.frz(1964101410)
                    + Assembly.GetExecutingAssembly().GetName().Version.ToString()
                    + StringResources.frz(1964169474) + StringResources.frz(1964043002);

                return componentInfo;
            }
            catch
            {
                // Error silently.
                return null;
            }
        }

        /// <summary>
        /// Replaces the stored bytes of one CMS signature or timestamp entry and repacks the
        /// container. The change stays in this instance, so later reads and updates see it, but the
        /// type and loaded flag are not worked out again. Returns 0 on success, 102 when not
        /// loaded, 103 when no container bytes are held, 12 for an unknown name and 101 on
        /// exceptions; data is null except on success.
        /// </summary>
        public int UpdateCmsFile(string signatureUri, byte[] timestampDescription, out byte[] data)
        {
            try
            {
                if (!isInitialized)
                {
                    lastError = StringResources.frz(1964101424);
                    data = null;
                    return 102;
                }

                if (containerBytes == null)
                {
                    lastError = StringResources.frz(1964101563);
                    data = null;
                    return 103;
                }

                // Names are matched exactly as stored, with case kept, and a signature entry is
                // checked before a timestamp entry.
                if (cmsSignatureFiles.ContainsKey(signatureUri))
                {
                    cmsSignatureFiles[signatureUri] = timestampDescription;
                }
                else if (cmsTimestampFiles.ContainsKey(signatureUri))
                {
                    cmsTimestampFiles[signatureUri] = timestampDescription;
                }
                else
                {
                    lastError = StringResources.frz(1964097634) + signatureUri + StringResources.frz(1964101158);
                    data = null;
                    return 12;
                }

                // containerBytes is not replaced; the repacked archive exists only in the returned
                // array.
                data = BuildContainer();
                return 0;
            }
            catch (Exception ex)
            {
                lastError = StringResources.frz(1964097578) + ex.ToString();
                data = null;
                return 101;
            }
        }

        /// <summary>
        /// XAdES counterpart of UpdateCmsFile with the same return codes; only xadesSignatureFiles
        /// is searched, so a CMS entry name gives code 12.
        /// </summary>
        public int UpdateXadesFile(string signatureUri, byte[] timestampDescription, out byte[] data)
        {
            try
            {
                if (!isInitialized)
                {
                    lastError = StringResources.frz(1964097673);
                    data = null;
                    return 102;
                }

                if (containerBytes == null)
                {
                    lastError = StringResources.frz(1964097796);
                    data = null;
                    return 103;
                }

                if (xadesSignatureFiles.ContainsKey(signatureUri))
                {
                    xadesSignatureFiles[signatureUri] = timestampDescription;
                }
                else
                {
                    lastError = StringResources.frz(1964098015) + signatureUri + StringResources.frz(1964101158);
                    data = null;
                    return 12;
                }

                data = BuildContainer();
                return 0;
            }
            catch (Exception ex)
            {
                lastError = StringResources.frz(1964097939) + ex.ToString();
                data = null;
                return 101;
            }
        }

        /// <summary>
        /// Works out the container type from the dictionaries filled by ExtractEntries and throws
        /// when no container is held. Mixed CMS and XAdES entries, or no signature entries at all,
        /// give Unknown. In the XAdES branch, lastError records conflicts between the entry layout,
        /// the mimetype content and the file extension.
        /// </summary>
        private AsicType InitializeType()
        {
            if (containerBytes == null)
            {
                throw new Exception(StringResources.frz(1964098074));
            }

            // Any CMS file together with any XAdES file makes the container kind ambiguous.
            if ((cmsSignatureFiles.Count > 0 || cmsTimestampFiles.Count > 0) && xadesSignatureFiles.Count > 0)
            {
                return AsicType.Unknown;
            }
            else if ((cmsSignatureFiles.Count > 0 || cmsTimestampFiles.Count > 0) &&
                xadesSignatureFiles.Count == 0)
            {
                // Without ASiC manifests only the simple form fits: every CMS name must be one
                // AreSignatureNamesValid accepts, and there must be exactly one CMS file in total,
                // so one signature plus one timestamp gives Unknown. With at least one ASiC
                // manifest the result is ASiC-E CMS with no further checks here.
                if (asicManifestFiles.Count == 0)
                {
                    if (AreSignatureNamesValid(cmsSignatureFiles.Keys) && AreSignatureNamesValid(cmsTimestampFiles.Keys))
                    {
                        if (cmsSignatureFiles.Count + cmsTimestampFiles.Count == 1)
                        {
                            return AsicType.ASiC_S_CMS;
                        }
                        else
                        {
                            return AsicType.Unknown;
                        }
                    }
                    else
                    {
                        return AsicType.Unknown;
                    }
                }
                else
                {
                    return AsicType.ASiC_E_CMS;
                }

            }
            else if (cmsSignatureFiles.Count == 0 && cmsTimestampFiles.Count == 0 && xadesSignatureFiles.Count > 0)
            {
                AsicType asicType = AsicType.Unknown;
                // More than one XAdES file or more than one data file can only be the extended
                // form; for example, one XAdES file with two data files gives ASiC-E XAdES.
                if (xadesSignatureFiles.Count > 1 || dataFiles.Count > 1)
                {
                    asicType = AsicType.ASiC_E_XAdES;
                }

                // With exactly one of each, the XAdES file is parsed, and every signature in it
                // must carry exactly one reference or the method throws.
                if (xadesSignatureFiles.Count == 1 && dataFiles.Count == 1)
                {
                    bool isExtendedMode = false;
                    XmlSignatureReader xadesDoc = new XmlSignatureReader(SizeFormatter.LoadXmlFromBytes(xadesSignatureFiles.Values.First()).OuterXml);
                    foreach (XmlSignatureReader.SignatureEntry signature in xadesDoc.GetEntries())
                    {
                        if (signature.yth().Count != 1)
                        {
                            throw new Exception(StringResources.frz(1964098103));
                        }

                        // A non-blank ium value on that reference marks the extended form; only
                        // when every signature has a blank one does the layout point to ASiC-S
                        // XAdES. One XAdES file with no data files matches neither test and stays
                        // Unknown.
                        if (!string.IsNullOrWhiteSpace(signature.yth()[0].ium()))
                        {
                            isExtendedMode = true;
                            break;
                        }
                    }

                    if (!isExtendedMode)
                    {
                        asicType = AsicType.ASiC_S_XAdES;
                    }
                }

                bool isConsistent = true;
                // The mimetype content can fill in an Unknown type or confirm the matching one. A
                // contradiction is recorded in lastError and isConsistent, but the type from the
                // layout is kept.
                if (!string.IsNullOrWhiteSpace(mimetypeContent))
                {
                    string mimetype = mimetypeContent.ToLower();
                    if (mimetype == StringResources.frz(1964098181))
                    {
                        if (asicType == AsicType.Unknown || asicType == AsicType.ASiC_S_XAdES)
                        {
                            asicType = AsicType.ASiC_S_XAdES;
                        }
                        else
                        {
                            lastError = StringResources.frz(1964098385);
                            isConsistent = false;
                        }
                    }
                    else if (mimetype == StringResources.frz(1964098239))
                    {
                        if (asicType == AsicType.Unknown || asicType == AsicType.ASiC_E_XAdES)
                        {
                            asicType = AsicType.ASiC_E_XAdES;
                        }
                        else
                        {
                            lastError = StringResources.frz(1964098322);
                            isConsistent = false;
                        }
                    }
                }

                // The outer file name's extension is checked next in the same way, with two
                // accepted extensions for each form. Its conflict message is written only when the
                // mimetype did not already record one, so the first conflict found is the one
                // reported.
                if (!string.IsNullOrWhiteSpace(mimetypeFileName))
                {
                    string extension = Path.GetExtension(mimetypeFileName).ToLower();
                    if (extension == StringResources.frz(1964098515) || extension == StringResources.frz(1964098536))
                    {
                        if (asicType == AsicType.Unknown || asicType == AsicType.ASiC_S_XAdES)
                        {
                            asicType = AsicType.ASiC_S_XAdES;
                        }
                        else if (isConsistent)
                        {
                            lastError = StringResources.frz(1964098435);
                        }
                    }
                    else if (extension == StringResources.frz(1964098555) || extension == StringResources.frz(1964098544))
                    {
                        if (asicType == AsicType.Unknown || asicType == AsicType.ASiC_E_XAdES)
                        {
                            asicType = AsicType.ASiC_E_XAdES;
                        }
                        else if (isConsistent)
                        {
                            lastError = StringResources.frz(1964098630);
                        }
                    }
                }

                // When neither the layout, the mimetype nor the extension decided the type, the
                // message is recorded but ASiC-E XAdES is returned, so this branch never yields
                // Unknown.
                if (asicType == AsicType.Unknown)
                {
                    lastError = StringResources.frz(1964098585);
                    return AsicType.ASiC_E_XAdES;
                }

                return asicType;
            }

            // Reached only when there are no CMS files and no XAdES files.
            return AsicType.Unknown;
        }
        /// <summary>
        /// Checks that the chosen type fits the entries: ASiC-S CMS needs exactly one data file and
        /// ASiC-E CMS at least one ASiC manifest. Both XAdES types and Unknown pass, so a container
        /// without recognized signatures still counts as loaded.
        /// </summary>
        private bool IsTypeConsistent(AsicType asicType)
        {
            if (asicType == AsicType.ASiC_S_XAdES)
            {
                return true;
            }
            else if (asicType == AsicType.ASiC_E_XAdES)
            {
                return true;
            }
            else if (asicType == AsicType.ASiC_S_CMS)
            {
                return dataFiles.Count == 1;
            }
            else if (asicType == AsicType.ASiC_E_CMS)
            {
                return asicManifestFiles.Count > 0;
            }

            return true;
        }
        /// <summary>
        /// Checks the extracted entries against the rules of the detected type. It returns 0 when
        /// all pass, and otherwise the first failing code with lastError set: 103 no container, 5
        /// mixed or unknown, 8 reference to a missing entry, 2 wrong data count, 3 too many CMS
        /// files, 17 no manifest, 19 data file not in the manifest, 20 manifest lists its own fixed
        /// name, 26 target with an unexpected name. Parse errors throw, and ValidateContainer turns
        /// them into 101.
        /// </summary>
        private int ValidateStructure()
        {
            if (containerBytes == null)
            {
                lastError = StringResources.frz(1964098706);
                return 103;
            }

            // Tested before InitializeType so the mixed case gets its own message rather than the
            // one for Unknown.
            if ((cmsSignatureFiles.Count > 0 || cmsTimestampFiles.Count > 0) &&
                xadesSignatureFiles.Count > 0)
            {
                lastError = StringResources.frz(1964098898);
                return 5;
            }

            AsicType asicType = InitializeType();
            switch (asicType)
            {
                case AsicType.ASiC_S_XAdES:
                case AsicType.ASiC_E_XAdES:
                    {
                        // Every reference with a non-blank ium must name an existing data entry
                        // exactly as stored; a blank one is allowed and resolves to the single
                        // data file, as in ReadContainerInfo.
                        foreach (KeyValuePair<string, byte[]> xades in xadesSignatureFiles)
                        {
                            XmlSignatureReader xadesDoc = new XmlSignatureReader(SizeFormatter.LoadXmlFromBytes(xades.Value).OuterXml);
                            if (!xadesDoc.IsLoaded())
                            {
                                throw new Exception(StringResources.frz(1964098967) + xadesDoc.GetError());
                            }

                            foreach (XmlSignatureReader.SignatureEntry signature in xadesDoc.GetEntries())
                            {
                                foreach (XmlSignatureReader.SignedReference reference in signature.yth())
                                {
                                    if (!string.IsNullOrWhiteSpace(reference.ium()) && !dataFiles.ContainsKey(reference.ium()))
                                    {
                                        lastError = StringResources.frz(1964099110)
                                            + xades.Key
                                            + StringResources.frz(1964099294)
                                            + reference.ium()
                                            + StringResources.frz(1964099205);
                                        return 8;
                                    }

                                    // ASiC-S XAdES can also be chosen through the mimetype or
                                    // extension, for example with one XAdES file and no data
                                    // files, so the single data file is checked here as well.
                                    if (asicType == AsicType.ASiC_S_XAdES && dataFiles.Count != 1)
                                    {
                                        lastError = StringResources.frz(1964099228);
                                        return 2;
                                    }
                                }
                            }
                        }

                        // ASiC-E XAdES also needs the container manifest, and every data file must
                        // appear in it.
                        if (asicType == AsicType.ASiC_E_XAdES)
                        {
                            if (manifestBytes == null)
                            {
                                lastError = StringResources.frz(1964099424);
                                return 17;
                            }

                            Manifest manifest = new Manifest(manifestBytes);
                            foreach (string dataFileName in dataFiles.Keys)
                            {
                                ManifestLookup lookup = new ManifestLookup();
                                lookup.ManifestFileName = dataFileName;
                                if (!manifest.fro().Exists(lookup.Matches))
                                {
                                    lastError = StringResources.frz(1964099378);
                                    return 19;
                                }
                            }

                            // A manifest entry bearing the fixed name BuildContainer uses for the
                            // manifest entry itself is rejected.
                            if (manifest.fro().Exists(entry => entry.ftd() == StringResources.frz(1964100179)))
                            {
                                lastError = StringResources.frz(1964111881);
                                return 20;
                            }
                        }
                    }
                    break;
                case AsicType.ASiC_E_CMS:
                    {
                        // Each ASiC manifest must point at an existing CMS signature or timestamp,
                        // and every object it lists must be an existing data entry.
                        foreach (KeyValuePair<string, byte[]> cms in asicManifestFiles)
                        {
                            CmsSignature manifest = new CmsSignature(cms.Value);
                            // Here the file a manifest points to is matched exactly as stored,
                            // with case kept, the same way ReadContainerInfo looks it up.
                            if (!cmsSignatureFiles.ContainsKey(manifest.qhh().qhu()) &&
                                !cmsTimestampFiles.ContainsKey(manifest.qhh().qhu()))
                            {
                                lastError = StringResources.frz(1964112070) + cms.Key + StringResources.frz(1964112127) + manifest.qhh().qhu() + StringResources.frz(1964112028);
                                return 8;
                            }

                            foreach (CmsSignature.CmsSignerInfo signedObject in manifest.aady())
                            {
                                if (!dataFiles.ContainsKey(signedObject.qho()))
                                {
                                    lastError = StringResources.frz(1964112042) + cms.Key
                                        + StringResources.frz(1964112127)
                                        + signedObject.qho()
                                        + StringResources.frz(1964112028);
                                    return 8;
                                }
                            }

                            // These are the same patterns ExtractEntries uses to tell signatures
                            // from timestamps, applied here to the lowercased file name of the
                            // manifest's target.
                            Regex signatureRegex = new Regex(StringResources.frz(1964112192));
                            Regex timestampRegex = new Regex(StringResources.frz(1964112239));
                            string filename = Path.GetFileName(manifest.qhh().qhu()).ToLower();

                            if (!signatureRegex.IsMatch(filename) && !timestampRegex.IsMatch(filename))
                            {
                                lastError = StringResources.frz(1964112246) + cms.Key + StringResources.frz(1964112167) + filename + StringResources.frz(1964103986);
                                return 26;
                            }
                        }
                    }
                    break;
                case AsicType.ASiC_S_CMS:
                    {
                        if ((cmsSignatureFiles.Count + cmsTimestampFiles.Count) > 1)
                        {
                            lastError = StringResources.frz(1964112364);
                            return 3;
                        }

                        // ASiC-S CMS covers exactly one data file; for example, a package with one
                        // signature and two documents returns 2.
                        if (dataFiles.Count != 1)
                        {
                            lastError = StringResources.frz(1964112311);
                            return 2;
                        }
                    }
                    break;
                case AsicType.Unknown:
                    {
                        // Unknown here means there were no signature entries, or CMS files that
                        // fit neither CMS form; the mixed case already returned above.
                        lastError = StringResources.frz(1964112411);
                        return 5;
                    }
            }

            return 0;
        }

        /// <summary>
        /// Builds an AsicInfo holding the type, the signature file count, each signature with the
        /// data it covers, and the data files no signature covers. It starts with every data file
        /// in unsignedObjects and removes each one a signature claims. It throws on any
        /// inconsistency, which its callers turn into null or code 101.
        /// </summary>
        private AsicInfo ReadContainerInfo()
        {
            if (containerBytes == null)
            {
                throw new Exception(StringResources.frz(1964112708));
            }

            AsicType asicType = InitializeType();
            int signatureFileCount = 0;
            List<SignatureInfoAsic> signatures = new List<SignatureInfoAsic>();
            List<UnsignedObjectInfo> unsignedObjects = new List<UnsignedObjectInfo>();
            // Unknown returns empty lists and a zero count without reading any entry.
            if (asicType == AsicType.Unknown)
            {
                return new AsicInfo(asicType, signatureFileCount, signatures, unsignedObjects);
            }

            foreach (KeyValuePair<string, byte[]> dataFile in dataFiles)
            {
                // Content is stored as Base64, and the MIME type comes from the file extension
                // through ContentTypeNormalizer.
                unsignedObjects.Add(new UnsignedObjectInfo(dataFile.Key, ContentTypeNormalizer.RegExtension2MimeType(Path.GetExtension(dataFile.Key)), Convert.ToBase64String(dataFile.Value)));
            }

            if (asicType == AsicType.ASiC_S_CMS || asicType == AsicType.ASiC_E_CMS)
            {
                signatureFileCount = cmsSignatureFiles.Count + cmsTimestampFiles.Count;
                // Without ASiC manifests this is ASiC-S CMS, where the one data file is covered by
                // the one CMS file, so nothing remains unsigned.
                if (asicManifestFiles.Count == 0)
                {
                    List<SignatureFields> signatureObjectsInfo = new List<SignatureFields>();
                    if (dataFiles.Count != 1)
                    {
                        throw new Exception(StringResources.frz(1964112754));
                    }

                    signatureObjectsInfo.Add(
                        new SignatureFields(
                            dataFiles.Keys.First(),
                            ContentTypeNormalizer.RegExtension2MimeType(
                                Path.GetExtension(dataFiles.Keys.First())),
                            Convert.ToBase64String(dataFiles.Values.First())));
                    unsignedObjects.Clear();

                    // The one CMS file is either a signature or a timestamp, so whichever of the
                    // two dictionaries holds it is used.
                    SignedContainer signedCms = new SignedContainer(cmsSignatureFiles.Values.Concat(cmsTimestampFiles.Values).First());
                    if (!signedCms.IsValid())
                    {
                        throw new Exception(StringResources.frz(1964112887) + signedCms.GetError());
                    }

                    long signerCount = signedCms.CountSigners();
                    // One SignatureInfoAsic is added per signer, all with the same file name and
                    // object list but each with its own certificate bytes; a CMS with three
                    // signers gives three entries.
                    for (int signerIndex = 0; signerIndex < signerCount; signerIndex++)
                    {
                        signatures.Add(
                            new SignatureInfoAsic(
                                cmsSignatureFiles.Keys.Concat(cmsTimestampFiles.Keys).First(),
                                signatureObjectsInfo,
                                signedCms.GetCertificateBytes((long)signerIndex)));
                    }
                }
                else
                {
                    // For ASiC-E CMS each ASiC manifest yields entries for the file it points at;
                    // a manifest whose target is in neither dictionary adds nothing.
                    foreach (KeyValuePair<string, byte[]> cms in asicManifestFiles)
                    {
                        List<SignatureFields> signatureObjectsInfo = new List<SignatureFields>();
                        CmsSignature manifest = new CmsSignature(cms.Value);
                        // Lookups use the name a manifest points to exactly as stored, the same
                        // way the keys keep their original case.
                        if (cmsSignatureFiles.ContainsKey(manifest.qhh().qhu()))
                        {
                            foreach (CmsSignature.CmsSignerInfo signedObject in manifest.aady())
                            {
                                CmsSignerRecord record = new CmsSignerRecord();
                                record.SignerInfo = signedObject;
                                if (!dataFiles.ContainsKey(signedObject.qho()))
                                {
                                    throw new Exception(StringResources.frz(1964113002)
                                        + signedObject.qho() + StringResources.frz(1964112900));
                                }

                                // A MIME type given in the manifest wins; otherwise it is taken
                                // from the data file's extension.
                                string mimeType = signedObject.qhp();
                                if (string.IsNullOrWhiteSpace(mimeType))
                                {
                                    mimeType = ContentTypeNormalizer.RegExtension2MimeType(Path.GetExtension(signedObject.qho()));
                                }

                                signatureObjectsInfo.Add(
                                    new SignatureFields(
                                        signedObject.qho(),
                                        mimeType,
                                        Convert.ToBase64String(dataFiles[signedObject.qho()])));
                                // Only the first entry the record's predicates select is removed,
                                // so a data file listed by several manifests leaves the unsigned
                                // list once.
                                if (unsignedObjects.Exists(record.Matches))
                                {
                                    unsignedObjects.Remove(unsignedObjects.First(record.Selects));
                                }
                            }

                            // A manifest that lists no objects is treated as an error.
                            if (signatureObjectsInfo.Count == 0)
                            {
                                throw new Exception(StringResources.frz(1964112941));
                            }

                            SignedContainer signedCms = new SignedContainer(cmsSignatureFiles[manifest.qhh().qhu()]);
                            if (!signedCms.IsValid())
                            {
                                throw new Exception(StringResources.frz(1964112887) + signedCms.GetError());
                            }

                            long signerCount = signedCms.CountSigners();
                            for (int signerIndex = 0; signerIndex < signerCount; signerIndex++)
                            {
                                signatures.Add(
                                    new SignatureInfoAsic(
                                        manifest.qhh().qhu(),
                                        signatureObjectsInfo,
                                        signedCms.GetCertificateBytes((long)signerIndex)));
                            }
                        }
                        else if (cmsTimestampFiles.ContainsKey(manifest.qhh().qhu()))
                        {
                            // Timestamp targets build their object list the same way as
                            // signatures, using a cursor object for the removal predicates.
                            foreach (CmsSignature.CmsSignerInfo signedObject in manifest.aady())
                            {
                                CmsSignerCursor cursor = new CmsSignerCursor();
                                cursor.CurrentSigner = signedObject;
                                if (!dataFiles.ContainsKey(signedObject.qho()))
                                {
                                    throw new Exception(StringResources.frz(1964113034)
                                        + signedObject.qho() + StringResources.frz(1964112900));
                                }

                                string mimeType = signedObject.qhp();
                                if (string.IsNullOrWhiteSpace(mimeType))
                                {
                                    mimeType = ContentTypeNormalizer.RegExtension2MimeType(Path.GetExtension(signedObject.qho()));
                                }

                                signatureObjectsInfo.Add(
                                    new SignatureFields(
                                        signedObject.qho(),
                                        mimeType,
                                        Convert.ToBase64String(dataFiles[signedObject.qho()])));
                                if (unsignedObjects.Exists(cursor.Matches))
                                {
                                    unsignedObjects.Remove(unsignedObjects.First(cursor.Selects));
                                }
                            }

                            if (signatureObjectsInfo.Count == 0)
                            {
                                throw new Exception(StringResources.frz(1964113060));
                            }

                            // The same timestamp bytes are parsed twice: once as a token to read
                            // its time, and once as a CMS container to get the signer certificate.
                            LicenseRecord timestampToken = new LicenseRecord(
                                new ByteArrayStream(AsnStreamFactory.Parse(cmsTimestampFiles[manifest.qhh().qhu()])));
                            SignedContainer timestampCms = new SignedContainer(cmsTimestampFiles[manifest.qhh().qhu()]);
                            if (!timestampCms.IsValid())
                            {
                                throw new Exception(StringResources.frz(1964113153) + timestampCms.GetError());
                            }

                            // A timestamp always yields one entry, using signer 0's certificate;
                            // SpecifyKind labels the token time as UTC without shifting it.
                            signatures.Add(
                                new SignatureInfoAsic(
                                    manifest.qhh().qhu(),
                                    signatureObjectsInfo,
                                    timestampCms.GetCertificateBytes(0L),
                                    DateTime.SpecifyKind(timestampToken.ljy().zrf(), DateTimeKind.Utc)));
                        }
                    }
                }
            }
            else if (asicType == AsicType.ASiC_S_XAdES || asicType == AsicType.ASiC_E_XAdES)
            {
                // The count is the number of XAdES files, while one file can hold several
                // signature entries, each added separately below.
                signatureFileCount = xadesSignatureFiles.Count;
                foreach (KeyValuePair<string, byte[]> xades in xadesSignatureFiles)
                {
                    XmlSignatureReader xadesDoc = new XmlSignatureReader(SizeFormatter.LoadXmlFromBytes(xades.Value).OuterXml);
                    if (!xadesDoc.IsLoaded())
                    {
                        throw new Exception(StringResources.frz(1964113406) + xadesDoc.GetError());
                    }

                    foreach (XmlSignatureReader.SignatureEntry signature in xadesDoc.GetEntries())
                    {
                        List<SignatureFields> signatureObjects = new List<SignatureFields>();
                        foreach (XmlSignatureReader.SignedReference reference in signature.yth())
                        {
                            XadesReferenceHolder holder = new XadesReferenceHolder();
                            holder.Reference = reference;
                            // A named reference must match a data entry exactly, and its data file
                            // then leaves the unsigned list once.
                            if (!string.IsNullOrWhiteSpace(reference.ium()))
                            {
                                if (!dataFiles.ContainsKey(reference.ium()))
                                {
                                    throw new Exception(StringResources.frz(1964113489) + reference.ium()
                                        + StringResources.frz(1964112900));
                                }

                                signatureObjects.Add(new SignatureFields(reference.iup(), reference.ium(), reference.Description, reference.iuq(), Convert.ToBase64String(dataFiles[reference.ium()]), reference.iur()));
                                if (unsignedObjects.Exists(holder.Matches))
                                {
                                    unsignedObjects.Remove(unsignedObjects.First(holder.Selects));
                                }
                            }
                            else
                            {
                                // A reference without a name stands for the single data file, so
                                // more than one data file is an error; that file then counts as
                                // signed.
                                if (dataFiles.Count != 1)
                                {
                                    throw new Exception(StringResources.frz(1964113410));
                                }

                                signatureObjects.Add(
                                    new SignatureFields(
                                        reference.iup(),
                                        dataFiles.Keys.First(),
                                        reference.Description,
                                        reference.iuq(),
                                        Convert.ToBase64String(dataFiles.Values.First()),
                                        reference.iur()));
                                unsignedObjects.Clear();
                            }
                        }

                        // A signature entry with no references is treated as an error.
                        if (signatureObjects.Count == 0)
                        {
                            throw new Exception(StringResources.frz(1964113541));
                        }

                        signatures.Add(
                            new SignatureInfoAsic(
                                signature.iuz(),
                                signature.ivc(),
                                signature.yti(),
                                xades.Key,
                                signatureObjects,
                                signature.iva()));
                    }
                }
            }

            return new AsicInfo(asicType, signatureFileCount, signatures, unsignedObjects);
        }

        /// <summary>
        /// Opens containerBytes as a ZIP archive and sorts each entry by its path and lowercased
        /// file name. Under the fixed path prefix, names are tried against the XAdES, signature,
        /// timestamp and ASiC manifest patterns in that order, then the fixed manifest name; the
        /// first hit wins and anything else there is dropped. Outside the prefix the mimetype name
        /// is read as text, and every other entry with a file name becomes a data file, so folder
        /// entries are skipped.
        /// </summary>
        private void ExtractEntries()
        {
            if (containerBytes == null)
            {
                throw new Exception(StringResources.frz(1964113760));
            }

            MemoryStream entryStream;
            string entryPath;
            string fileName;

            using (MemoryStream containerStream = new MemoryStream(containerBytes))
            {
                // The archive reads from containerStream, so every entry is copied out before the
                // using block disposes the stream.
                PackageArchive archive = PackageArchive.iub(containerStream, FileAccess.Read);

                foreach (PackageArchive.ZipEntry entry in archive.ytd())
                {
                    entryStream = new MemoryStream();
                    archive.iub(entry, entryStream);
                    entryStream.Position = 0;
                    entryStream.Flush();

                    // Keys use this normalized path with its case kept, which is the form
                    // manifests and references must match exactly.
                    entryPath = Tools.NormalizeUri(entry.ive, true);
                    fileName = Path.GetFileName(entryPath).ToLower();

                    // The prefix test ignores case because the path is lowercased only for this
                    // comparison.
                    if (entryPath.ToLower().StartsWith(StringResources.frz(1964113692)))
                    {
                        Regex xadesRegex = new Regex(StringResources.frz(1964113709));
                        if (xadesRegex.IsMatch(fileName))
                        {
                            xadesSignatureFiles.Add(entryPath, entryStream.ToArray());
                            entryStream.Close();
                        }
                        else
                        {
                            Regex signatureRegex = new Regex(StringResources.frz(1964112192));
                            if (signatureRegex.IsMatch(fileName))
                            {
                                cmsSignatureFiles.Add(entryPath, entryStream.ToArray());
                                entryStream.Close();
                            }
                            else
                            {
                                Regex timestampRegex = new Regex(StringResources.frz(1964112239));
                                if (timestampRegex.IsMatch(fileName))
                                {
                                    cmsTimestampFiles.Add(entryPath, entryStream.ToArray());
                                    entryStream.Close();
                                }
                                else
                                {
                                    Regex manifestRegex = new Regex(StringResources.frz(1964113867));
                                    if (manifestRegex.IsMatch(fileName))
                                    {
                                        asicManifestFiles.Add(entryPath, entryStream.ToArray());
                                        entryStream.Close();
                                    }
                                    else if (fileName == StringResources.frz(1964113873))
                                    {
                                        // A later entry with this name overwrites an earlier one.
                                        manifestBytes = entryStream.ToArray();
                                        entryStream.Close();
                                    }
                                    else
                                    {
                                        entryStream.Close();
                                    }
                                }
                            }
                        }
                    }
                    else if (fileName == StringResources.frz(1964113894))
                    {
                        mimetypeContent = Encoding.UTF8.GetString(entryStream.ToArray());
                        entryStream.Close();
                    }
                    else if (!string.IsNullOrWhiteSpace(Path.GetFileName(entryPath)))
                    {
                        dataFiles.Add(entryPath, entryStream.ToArray());
                        entryStream.Close();
                    }
                }

                archive.iub();
            }
        }

        /// <summary>
        /// Returns true only when every stored file name equals one of two fixed names, compared
        /// with case kept. An empty collection also returns true, so a container holding only a
        /// timestamp passes the signature-name test.
        /// </summary>
        private bool AreSignatureNamesValid(ICollection<string> entryPaths)
        {
            foreach (string entryPath in entryPaths)
            {
                string fileName = Path.GetFileName(entryPath);
                if (fileName != StringResources.frz(1964113911)
                    && fileName != StringResources.frz(1964113819))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Writes a new ZIP from the in-memory dictionaries only, so entries ExtractEntries dropped
        /// are not carried over. Entries go in this order: mimetype, data files, CMS signatures,
        /// XAdES signatures, ASiC manifests, timestamps, then the container manifest under its
        /// fixed name. Each entry gets the current local time, so two builds of the same content
        /// differ in bytes.
        /// </summary>
        private byte[] BuildContainer()
        {
            MemoryStream outputStream = new MemoryStream();
            PackageArchive archive = PackageArchive.iub(outputStream, string.Empty);

            MemoryStream entryStream = null;
            // The mimetype is written first and stored uncompressed, as ASiC expects, under the
            // same name ExtractEntries recognizes.
            if (mimetypeContent != null)
            {
                entryStream = new MemoryStream(Encoding.UTF8.GetBytes(mimetypeContent));
                archive.iub(PackageArchive.CompressionMethod.Stored, StringResources.frz(1964113894), entryStream, DateTime.Now, StringResources.frz(1964113894));
            }
            foreach (KeyValuePair<string, byte[]> dataFile in dataFiles)
            {
                entryStream = new MemoryStream(dataFile.Value);
                archive.iub(PackageArchive.CompressionMethod.Deflated, dataFile.Key, entryStream, DateTime.Now, string.Empty);
            }

            foreach (KeyValuePair<string, byte[]> signatureFile in cmsSignatureFiles)
            {
                entryStream = new MemoryStream(signatureFile.Value);
                archive.iub(PackageArchive.CompressionMethod.Deflated, signatureFile.Key, entryStream, DateTime.Now, string.Empty);
            }

            foreach (KeyValuePair<string, byte[]> xadesFile in xadesSignatureFiles)
            {
                entryStream = new MemoryStream(xadesFile.Value);
                archive.iub(PackageArchive.CompressionMethod.Deflated, xadesFile.Key, entryStream, DateTime.Now, string.Empty);
            }

            foreach (KeyValuePair<string, byte[]> manifestFile in asicManifestFiles)
            {
                entryStream = new MemoryStream(manifestFile.Value);
                archive.iub(PackageArchive.CompressionMethod.Deflated, manifestFile.Key, entryStream, DateTime.Now, string.Empty);
            }

            foreach (KeyValuePair<string, byte[]> timestampFile in cmsTimestampFiles)
            {
                entryStream = new MemoryStream(timestampFile.Value);
                archive.iub(PackageArchive.CompressionMethod.Deflated, timestampFile.Key, entryStream, DateTime.Now, string.Empty);
            }

            if (manifestBytes != null)
            {
                entryStream = new MemoryStream(manifestBytes);
                archive.iub(PackageArchive.CompressionMethod.Deflated, StringResources.frz(1964100179), entryStream, DateTime.Now, string.Empty);
            }

            // Called after every entry is added and before the bytes are read out of outputStream.
            archive.iub();

            return outputStream.ToArray();
        }

        private sealed partial class SignatureLookup
        {
            /// <summary>
            /// Set before the lookup's Matches method is handed to Find in GetSignatureData.
            /// </summary>
            public string SignatureFileName;
        }

        private sealed partial class ManifestLookup
        {
            /// <summary>
            /// Set for each data file in ValidateStructure before Matches is passed to Exists on
            /// the manifest's entries.
            /// </summary>
            public string ManifestFileName;
        }

        private sealed partial class CmsSignerRecord
        {
            /// <summary>
            /// Holds the manifest object whose predicates select the unsigned entry
            /// ReadContainerInfo removes for a signature target.
            /// </summary>
            public CmsSignature.CmsSignerInfo SignerInfo;
        }

        private sealed partial class XadesReferenceHolder
        {
            /// <summary>
            /// Holds the XAdES reference whose predicates select the unsigned entry
            /// ReadContainerInfo removes.
            /// </summary>
            public XmlSignatureReader.SignedReference Reference;
        }

        private sealed partial class CmsSignerCursor
        {
            /// <summary>
            /// Holds the manifest object whose predicates select the unsigned entry
            /// ReadContainerInfo removes for a timestamp target.
            /// </summary>
            public CmsSignature.CmsSignerInfo CurrentSigner;
        }
    }
}
