/*
 * Builds ASiC signature containers for COM clients. Each container operation first checks that the
 * factory is initialized and that the container already held in inherited state allows the
 * operation. It then records the data files and produces a CAdES signature or ASiC manifest
 * through DSignerSvrCades and AsicManifest. The ASiC-S path signs one file's bytes directly. The
 * ASiC-E paths build a manifest over the data files, merge it with manifests already held so each
 * new manifest also lists earlier files, and sign or return that manifest. Shared state lives in
 * base-class fields (dataObjectFiles, asicManifests, cadesSignatures, asicMimeType, errorMessage),
 * and failures come back as error codes with errorMessage set rather than as exceptions.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.IO.Compression;
using System.Text;
using Microsoft.Win32;
using System.Reflection;
using System.Security.Cryptography;
using System.Linq;
using Lorbenia.Beldebex.DSignerSvrCades;
using Lorbenia.Beldebex.AsicFactory.Utils;
using System.Web.Script.Serialization;
using System.Runtime.InteropServices.ComTypes;

namespace Lorbenia.Beldebex.AsicFactory
{
    /// <summary>
    /// COM clients create this class by the ProgId or the Guid. AutoDual generates a dual interface
    /// from the public members, and members marked ComVisible(false) are left out of it, so the
    /// List-based signing methods are callable only from .NET.
    /// </summary>
    [ProgId("DTC.AsicFactory")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("6E3EC627-AA9D-4244-BFA9-B4481FB33270")]
    [ComVisible(true)]
    public class AsicFactory : AsicFactoryBase, IAsicFactory, IObjectSafety
    {
        /// <summary>
        /// Konštruktor
        /// </summary>
        public AsicFactory()
        {
        }

        /// <summary>
        /// ASiC-S.
        /// </summary>
        [ComVisible(false)]
        public int CreateCadesSignatureAsicS(
            string                          digestAlgName,
            string                          signaturePolicyIdentifier,
            List<byte[]>                    certificates,
            List<byte[]>                    certPathRestrictions,
            string                          username,
            string                          password, 
            DataObject                      dataObject,
            out byte[]                      asic,
            string[]                        hsmUrls = null)
        {
            // Any exception ends in the catch below and becomes an internal error code, including
            // the ArgumentException thrown when dataObjectFiles already holds the same file name.
            try
            {
                // The out parameter must be assigned before the early returns below.
                asic = null;

                if (!this.isInitialized)
                {
                    this.errorMessage = "AsicFactory.CreateCadesSignatureAsicS 1: Inicializácia bola neúspešná.";
                    return DSIGNERASICLAUNCHER_ERROR.DSIGNERASICLAUNCHER_ERROR_INVALID_STATE;
                }

                // ASiC-S is created only on a factory that does not yet hold a container; any
                // existing container makes this an invalid operation.
                if (this.asic != null)
                {
                    this.errorMessage = "AsicFactory.CreateCadesSignatureAsicS 1: Nepovolený typ operácie.";
                    return DSIGNERASICLAUNCHER_ERROR.DSIGNERASICLAUNCHER_ERROR_INVALID_OPERATION;
                }

                this.asicMimeType = "application/vnd.etsi.asic-s+zip";

                // The file is recorded before signing so createAsic can pack it, and it is removed
                // again if signing fails so a retry does not hit a duplicate key.
                this.dataObjectFiles.Add(dataObject.FileName, dataObject.FileData);

                Lorbenia.Beldebex.DSignerSvrCades.DSignerSvrCades dSignerSvrCades = new Lorbenia.Beldebex.DSignerSvrCades.DSignerSvrCades(hsmUrls);
                // The CAdES signature is computed over the raw file bytes themselves, not over a
                // manifest.
                int ret = dSignerSvrCades.Sign(
                    this.appIdentification,
                    digestAlgName,
                    signaturePolicyIdentifier,
                    certificates,
                    certPathRestrictions,
                    username,
                    password,
                    dataObject.FileData,
                    true,
                    0,
                    "",
                    true);

                if (ret != DSIGNERASICLAUNCHER_ERROR.DSIGNERASICLAUNCHER_OK)
                {
                    errorMessage = "AsicFactory.CreateCadesSignatureAsicS 2: DSignerSvrCades: " + dSignerSvrCades.GetLastErrorMessage();
                    this.dataObjectFiles.Remove(dataObject.FileName);
                    return ret;
                }

                // The single signature is stored under the fixed name META-INF/signature.p7s,
                // passed through Tools.NormalizeUri like every other entry name.
                this.cadesSignatures.Add(Tools.NormalizeUri("META-INF/signature.p7s", true), dSignerSvrCades.GetCAdESSignature());

                // createAsic packs the data files, manifests and signatures held in the inherited
                // fields into the returned container bytes.
                asic = this.createAsic();

                return DSIGNERASICLAUNCHER_ERROR.DSIGNERASICLAUNCHER_OK;
            }
            catch (Exception e)
            {
                this.errorMessage = "AsicFactory.CreateCadesSignatureAsicS 3: Neočakávaná chyba: " + e.ToString();
                asic = null;
                return DSIGNERASICLAUNCHER_ERROR.DSIGNERASICLAUNCHER_ERROR_INTERNAL_ERROR;
            }
        }

        /// <summary>
        /// ASiC-E vo formáte CMS.
        /// </summary>
        [ComVisible(false)]
        public int CreateCadesSignatureAsicE(
            string                          digestAlgName,
            string                          signaturePolicyIdentifier,
            List<byte[]>                    certificates,
            List<byte[]>                    certPathRestrictions,
            string                          username,
            string                          password, 
            List<DataObject>                dataObjects,
            out byte[]                      asic,
            string[]                        hsmUrls = null)
        {
            try
            {
                asic = null;

                if (!this.isInitialized)
                {
                    this.errorMessage = "AsicFactory.CreateCadesSignatureAsicE 1: Inicializácia bola neúspešná.";
                    return DSIGNERASICLAUNCHER_ERROR.DSIGNERASICLAUNCHER_ERROR_INVALID_STATE;
                }

                // An existing container may receive another ASiC-E signature only if its type is
                // ASiC_E_CMS, while an empty factory accepts the call.
                if (this.asic != null && this.GetType() != AsicType.ASiC_E_CMS)
                {
                    this.errorMessage = "AsicFactory.CreateCadesSignatureAsicE 2: Nepovolený typ operácie.";
                    return DSIGNERASICLAUNCHER_ERROR.DSIGNERASICLAUNCHER_ERROR_INVALID_OPERATION;
                }

                this.asicMimeType = "application/vnd.etsi.asic-e+zip";

                Dictionary<string, byte[]> dobjFiles = new Dictionary<string, byte[]>();

                foreach (DataObject dataObject in dataObjects)
                {
                    // Two data objects with the same FileName in one call make Add throw, which
                    // the catch turns into an internal error.
                    dobjFiles.Add(dataObject.FileName, dataObject.FileData);
                }

                // One lowercase GUID names both the signature and its manifest, for example
                // signature_<g>.p7s and ASiCManifest_<g>.xml. This pairs each manifest with the
                // signature that covers it.
                string guid = Guid.NewGuid().ToString().ToLower();

                string cadesSignatureUri = Tools.NormalizeUri(String.Format("META-INF/signature_{0}.p7s", guid), true);

                Lorbenia.Beldebex.DSignerSvrCades.DSignerSvrCades dSignerSvrCades = new Lorbenia.Beldebex.DSignerSvrCades.DSignerSvrCades(hsmUrls);
                // The first manifest references only the new data objects, hashed with
                // digestAlgName through CalculateHash. The fourth argument is false here and true
                // in the timestamp path.
                AsicManifest asicManifest = new AsicManifest(
                    cadesSignatureUri,
                    dataObjects,
                    digestAlgName,
                    false,
                    dSignerSvrCades.CalculateHash);
                // A snapshot of the held files is kept so they can be restored if signing fails
                // after the merge.
                Dictionary<string, byte[]> previousDataObjectFiles = new Dictionary<string, byte[]>(this.dataObjectFiles);
                if (this.dataObjectFiles.Count > 0)
                {
                    // This conflict is detected before anything is merged, so returning here
                    // leaves the factory state unchanged.
                    if (containsDiffFilesWithSameName(this.dataObjectFiles, dobjFiles))
                    {
                        this.errorMessage = "AsicFactory.CreateCadesSignatureAsicE 3: Kontajnery obsahujú rôzne dátové súbory s rovnakým názvom a cestou.";
                        return DSIGNERASICLAUNCHER_ERROR.DSIGNERASICLAUNCHER_ERROR_GENERIC;
                    }

                    // merge dobj files
                    foreach (KeyValuePair<string, byte[]> entry in dobjFiles)
                    {
                        // A name already present is skipped and the held bytes are kept, since the
                        // check above did not report that file as different.
                        if (!this.dataObjectFiles.Keys.Contains(entry.Key))
                        {
                            this.dataObjectFiles.Add(entry.Key, entry.Value);
                        }
                    }

                    // merge asic manifests
                    List<AsicManifest.DataObjectReference> distinctDataObjectReferences = asicManifest.DataObjectReferences;
                    // Example: the container holds a.txt and b.txt, and this call adds a.txt and
                    // c.txt. The merged list is a.txt and c.txt from the new manifest, then b.txt
                    // from an older manifest, because its Uri is not yet listed.
                    foreach (string manifestUri in this.asicManifests.Keys)
                    {
                        byte[] entryManifest = this.asicManifests[manifestUri];
                        AsicManifest manifestObject = new AsicManifest(entryManifest);

                        foreach (AsicManifest.DataObjectReference dor in manifestObject.DataObjectReferences)
                        {
                            if (!distinctDataObjectReferences.Any(x => x.Uri == dor.Uri))
                            {
                               distinctDataObjectReferences.Add(dor);
                            }
                        }
                    }
                    // The manifest is rebuilt from the merged references with the same signature
                    // URI, so the new signature covers every file referenced so far.
                    asicManifest = new AsicManifest(
                        cadesSignatureUri,
                        distinctDataObjectReferences,
                        false);
                }
                else
                {
                    // On the first ASiC-E call the new dictionary simply becomes the held file
                    // set.
                    this.dataObjectFiles = dobjFiles; 
                }

                // The same bytes are signed and later stored, so the stored manifest matches what
                // the signature covers.
                byte[] asicManifestBytes = asicManifest.GetAsicManifest();

                int ret = dSignerSvrCades.Sign(
                    this.appIdentification,
                    digestAlgName,
                    signaturePolicyIdentifier,
                    certificates,
                    certPathRestrictions,
                    username,
                    password,
                    asicManifestBytes,
                    true,
                    0,
                    "",
                    true);

                if (ret != DSIGNERASICLAUNCHER_ERROR.DSIGNERASICLAUNCHER_OK)
                {
                    this.errorMessage = "AsicFactory.CreateCadesSignatureAsicE 4: DSignerSvrCades: " + dSignerSvrCades.GetLastErrorMessage();
                    // Only the file set needs restoring, because the manifest and signature are
                    // added to their dictionaries only after a successful Sign.
                    this.dataObjectFiles = previousDataObjectFiles;
                    return ret;
                }

                this.asicManifests.Add(
                    Tools.NormalizeUri(String.Format("META-INF/ASiCManifest_{0}.xml", guid), true),
                    asicManifestBytes);

                this.cadesSignatures.Add(cadesSignatureUri, dSignerSvrCades.GetCAdESSignature());

                asic = this.createAsic();

                return DSIGNERASICLAUNCHER_ERROR.DSIGNERASICLAUNCHER_OK;
            }
            catch (Exception e)
            {
                this.errorMessage = "AsicFactory.CreateCadesSignatureAsicE 5: Neočakávaná chyba: " + e.ToString();
                asic = null;
                return DSIGNERASICLAUNCHER_ERROR.DSIGNERASICLAUNCHER_ERROR_INTERNAL_ERROR;
            }
        }

        /// <summary>
        /// Príprava ASiC-E vo formáte CMS pre pripojenie časových pečiatok (od verzie 1.1.0).
        /// </summary>
        [ComVisible(false)]
        public int PrepareTimeStampAsicE(
            string                          digestAlgName,
            List<DataObject>                dataObjects,
            out byte[]                      asicManifest,
            out string                      manifestGUID,
            string[]                        hsmUrls = null)
        {
            // The outputs are set before the try so they are null on every early return.
            asicManifest = null;
            manifestGUID = null;

            try
            {
                if (!this.isInitialized)
                {
                    this.errorMessage = "AsicFactory.PrepareTimeStampAsicE 1: Inicializácia bola neúspešná.";
                    return DSIGNERASICLAUNCHER_ERROR.DSIGNERASICLAUNCHER_ERROR_INVALID_STATE;
                }

                if (this.asic != null && this.GetType() != AsicType.ASiC_E_CMS)
                {
                    this.errorMessage = "AsicFactory.PrepareTimeStampAsicE 2: Nepovolený typ operácie.";
                    return DSIGNERASICLAUNCHER_ERROR.DSIGNERASICLAUNCHER_ERROR_INVALID_OPERATION;
                }

                this.asicMimeType = "application/vnd.etsi.asic-e+zip";

                Dictionary<string, byte[]> dobjFiles = new Dictionary<string, byte[]>();

                foreach (DataObject dataObject in dataObjects)
                {
                    dobjFiles.Add(dataObject.FileName, dataObject.FileData);
                }

                // The GUID is returned to the caller and names both the timestamp entry and the
                // stored manifest.
                manifestGUID = Guid.NewGuid().ToString().ToLower();

                string timeStampUri = Tools.NormalizeUri(String.Format("META-INF\\timestamp_{0}.tst",manifestGUID), true);

                Lorbenia.Beldebex.DSignerSvrCades.DSignerSvrCades dSignerSvrCades = new Lorbenia.Beldebex.DSignerSvrCades.DSignerSvrCades(hsmUrls);
                // The manifest points at a timestamp entry instead of a signature, with the flag
                // set to true, unlike the signing path.
                AsicManifest asicManifestObject = new AsicManifest(
                    timeStampUri,
                    dataObjects,
                    digestAlgName,
                    true,
                    dSignerSvrCades.CalculateHash);
                // The same merge as in CreateCadesSignatureAsicE, so the returned manifest lists
                // both earlier and new data files.
                if (this.dataObjectFiles.Count > 0)
                {
                    if (containsDiffFilesWithSameName(this.dataObjectFiles, dobjFiles))
                    {
                        this.errorMessage = "AsicFactory.PrepareTimeStampAsicE 3: Kontajnery obsahujú rôzne dátové súbory s rovnakým názvom a cestou.";
                        return DSIGNERASICLAUNCHER_ERROR.DSIGNERASICLAUNCHER_ERROR_GENERIC;
                    }

                    // merge dobj files
                    foreach (KeyValuePair<string, byte[]> entry in dobjFiles)
                    {
                        if (!this.dataObjectFiles.Keys.Contains(entry.Key))
                        {
                            this.dataObjectFiles.Add(entry.Key, entry.Value);
                        }
                    }

                    // merge asic manifests
                    List<AsicManifest.DataObjectReference> distinctDataObjectReferences = asicManifestObject.DataObjectReferences;
                    foreach (string manifestUri in asicManifests.Keys)
                    {
                        byte[] entryManifest = asicManifests[manifestUri];
                        AsicManifest manifestObject = new AsicManifest(entryManifest);

                        foreach (AsicManifest.DataObjectReference dor in manifestObject.DataObjectReferences)
                        {
                            if (!distinctDataObjectReferences.Any(x => x.Uri == dor.Uri))
                            {
                                distinctDataObjectReferences.Add(dor);
                            }
                        }
                    }
                    asicManifestObject = new AsicManifest(
                        timeStampUri,
                        distinctDataObjectReferences,
                        true);
                }
                else
                {
                    this.dataObjectFiles = dobjFiles;
                }

                // The manifest bytes are handed to the caller. Nothing is signed here and
                // createAsic is not called, so no container is produced by this method.
                asicManifest = asicManifestObject.GetAsicManifest();

                // The manifest is stored right away, so later ASiC-E calls on this factory merge
                // its references into their own manifests.
                asicManifests.Add(
                    Tools.NormalizeUri(String.Format("META-INF\\ASiCManifest_{0}.xml", manifestGUID), true),
                    asicManifest);

                return DSIGNERASICLAUNCHER_ERROR.DSIGNERASICLAUNCHER_OK;
            }
            catch (Exception e)
            {
                this.errorMessage = "AsicFactory.PrepareTimeStampAsicE 4: Neočakávaná chyba: " + e.ToString();
                asicManifest = null;
                manifestGUID = null;
                return DSIGNERASICLAUNCHER_ERROR.DSIGNERASICLAUNCHER_ERROR_INTERNAL_ERROR;
            }
        }

        /// <summary>
        /// Vráti verziu komponenty vo formáte JSON. Napr.
        /// {"name":"ASiCFactory .NET","version":"2.0.0.0"}
        /// </summary>
        public string GetVersion()
        {
            // If reading the assembly version throws, the catch returns null instead of a JSON
            // string.
            try
            {
                return String.Concat(
                    "{",
                    "\"name\":" + "\"" + "ASiCFactory .NET" + "\"" + ",",
                    "\"version\":" + "\"" + Assembly.GetExecutingAssembly().GetName().Version.ToString() + "\"",
                    "}");
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Called during COM registration with a key such as HKEY_CLASSES_ROOT\CLSID\{guid}.
        /// Stripping the prefix leaves CLSID\{guid}, relative to Registry.ClassesRoot. If that key
        /// cannot be opened, k is null and the calls below throw.
        /// </summary>
        [ComRegisterFunction]
        public static void RegisterClass(string key)
        {
            // Strip off HKEY_CLASSES_ROOT\ from the passed key as I don't need it
            StringBuilder sb = new StringBuilder(key);
            sb.Replace(@"HKEY_CLASSES_ROOT\", "");

            // Open the CLSID\{guid} key for write access
            RegistryKey k = Registry.ClassesRoot.OpenSubKey(sb.ToString(), true);
                        
            // And create the 'Control' key - this allows it to show up in 
            // the ActiveX control container 
            k.CreateSubKey("Control").Close();

            // Next create the CodeBase entry - needed if not string named and GACced.
            RegistryKey inprocServerSubKey = k.OpenSubKey("InprocServer32", true);
          

            inprocServerSubKey.SetValue("CodeBase", System.Reflection.Assembly.GetExecutingAssembly().CodeBase);
            inprocServerSubKey.Close();

            // Finally close the main key
            k.Close();

        }

        /// <summary>
        /// Removes the Control subkey on unregistration. Passing false to DeleteSubKey means a
        /// missing key is not an error.
        /// </summary>
        [ComUnregisterFunction]
        public static void UnregisterClass(string key)
        {
            // Strip off HKEY_CLASSES_ROOT\ from the passed key as I don't need it
     
            StringBuilder sb = new StringBuilder(key);
            sb.Replace(@"HKEY_CLASSES_ROOT\", "");

            // Open HKCR\CLSID\{guid} for write access
            RegistryKey k = Registry.ClassesRoot.OpenSubKey(sb.ToString(), true);            
          
                k.DeleteSubKey("Control", false);
        
            k.OpenSubKey("InprocServer32", true);
            k.DeleteSubKey("CodeBase", false);

            k.Close();
        }

        /// <summary>
        /// Reports the untrusted-caller and untrusted-data flags as both supported and enabled for
        /// any riid, and always returns S_OK.
        /// </summary>
        public int GetInterfaceSafetyOptions(ref Guid riid, out int pdwSupportedOptions, out int pdwEnabledOptions)
        {
            pdwSupportedOptions = (int)Constants.INTERFACESAFE_FOR_UNTRUSTED_CALLER |
                (int)Constants.INTERFACESAFE_FOR_UNTRUSTED_DATA;

            pdwEnabledOptions = (int)Constants.INTERFACESAFE_FOR_UNTRUSTED_CALLER |
                (int)Constants.INTERFACESAFE_FOR_UNTRUSTED_DATA;
            return Constants.S_OK;
        }

        /// <summary>
        /// Accepts any requested options and returns S_OK without storing or checking them.
        /// </summary>
        public int SetInterfaceSafetyOptions(ref Guid riid, int dwOptionSetMask, int dwEnabledOptions)
        {
            return Constants.S_OK;
        }
    }
}
