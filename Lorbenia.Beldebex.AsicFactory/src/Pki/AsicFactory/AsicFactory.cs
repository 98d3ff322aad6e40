using Lorbenia.Beldebex.AsicFactory;
using Lorbenia.Beldebex.AsicFactory.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Lorbenia.Beldebex.Pki.AsicFactory
{
    /// <summary>
    /// Hidden from COM. The stored files, manifests and signatures come from AsicFactoryBase, so
    /// each call builds on what earlier calls on this instance left there.
    /// </summary>
    [ComVisible(false)]
    public class AsicFactory : AsicFactoryBase, IAsicFactory
    {
        /// <summary>
        /// Creation of new ASiC-S container with CAdES signature
        /// </summary>
        /// <param name="digestAlgName">name of used digest algorithm ('SHA-256', ...)</param>
        /// <param name="signaturePolicyIdentifier">OID of required signature policy</param>
        /// <param name="certificates">list of certificates (in DER encoding) which should be contained in the CAdES signature</param>
        /// <param name="certPathRestrictions">list of certificates restrictions (as specified in RFC 5280)</param>
        /// <param name="pfxPath">path of the PFX with the private key for the CAdES signature creation</param>
        /// <param name="pfxPassword">password of the PFX file</param>
        /// <param name="dataObject">data object to be contained in the container</param>
        /// <param name="asic">created ASiC container (null if creation failed)</param>
        /// <returns>the result code (0=successful operation, 101=unexpected error, 102=when initialization failed, 103=illegal operation type, other results associated with used original module "Lorbenia.Beldebex.DSignerSvrCades")</returns>
        public int CreateCadesSignatureAsicS(string digestAlgName, string signaturePolicyIdentifier, List<byte[]> certificates, List<byte[]> certPathRestrictions, string pfxPath, string pfxPassword, DataObject dataObject, out byte[] asic)
        {
            // asic is set to null up front and again in the catch, so a failed call never hands
            // back a partial container.
            try
            {
                // default result values
                asic = null;

                // Checked before any state is touched, so a failed initialization leaves the
                // instance unchanged.
                if (!isInitialized)
                {
                    errorMessage = "AsicFactoryPki.CreateCadesSignatureAsicS 1: Inicializácia bola neúspešná.";
                    return 102;
                }

                // ASiC-S is only built from scratch: any container already loaded into this
                // instance gives 103.
                if (this.asic != null)
                {
                    errorMessage = "AsicFactoryPki.CreateCadesSignatureAsicS 1: Nepovolený typ operácie.";
                    return 103;
                }

                // set mimeType
                this.asicMimeType = "application/vnd.etsi.asic-s+zip";

                // set dataObject
                dataObjectFiles.Add(dataObject.FileName, dataObject.FileData);

                // create new instance of Beldebex.CAdES.Signer
                Lorbenia.Beldebex.Pki.DSignerSvrCades.DSignerSvrCades signer = new Lorbenia.Beldebex.Pki.DSignerSvrCades.DSignerSvrCades();

                // sign with Signer
                int result = signer.Sign(appIdentification, digestAlgName, signaturePolicyIdentifier, certificates, certPathRestrictions, pfxPath, pfxPassword, dataObject.FileData, true, 0, "", true);

                // The signature above covers the data file bytes directly, unlike ASiC-E, which
                // signs a manifest. A non-zero signer code is passed through to the caller as it
                // is.
                if (result != 0)
                {
                    errorMessage = "AsicFactoryPki.CreateCadesSignatureAsicS 2: DSignerSvrCades: " + signer.GetLastErrorMessage();
                    dataObjectFiles.Remove(dataObject.FileName);
                    return result;
                }

                // get signature (CAdES type)
                byte[] signature = signer.GetCAdESSignature();

                // set filepath for CAdES signature
                string fileName = "META-INF/signature.p7s";
                // Fixed name: an ASiC-S container holds one signature, so no GUID is needed here.
                string filePath = Tools.NormalizeUri(fileName, true);

                // add cades signature to list of CAdES signatures (usually 1 item for ASiC-S, list for consistency with ASiC-E-CMS)
                cadesSignatures.Add(filePath, signature);

                // create ASiC object for export
                asic = createAsic();

                return 0;
            }
            catch (Exception ex)
            {
                // Any exception ends here as 101, including ArgumentException from Add on a file
                // name already stored. ex.ToString keeps the stack trace in the message.
                errorMessage = "AsicFactoryPki.CreateCadesSignatureAsicS 3: Neočakávaná chyba: " + ex.ToString();
                asic = null;
                return 101;
            }
        }

        /// <summary>
        /// Creation of new ASiC-E container with CAdES signature
        /// </summary>
        /// <param name="digestAlgName">name of used digest algorithm ('SHA-256', ...)</param>
        /// <param name="signaturePolicyIdentifier">OID of required signature policy</param>
        /// <param name="certificates">list of certificates (in DER encoding) which should be contained in the CAdES signature</param>
        /// <param name="certPathRestrictions">list of certificates restrictions (as specified in RFC 5280)</param>
        /// <param name="pfxPath">path of the PFX with the private key for the CAdES signature creation</param>
        /// <param name="pfxPassword">password of the PFX file</param>
        /// <param name="dataObjects">list of data objects to be contained in the container</param>
        /// <param name="asic">created ASiC container (null if creation failed)</param>
        /// <returns>the result code (0=successful operation, 11=different data files with the same path, 101=unexpected error, 102=when initialization failed, 103=illegal operation type, other results associated with used original module "Lorbenia.Beldebex.DSignerSvrCades")</returns>
        public int CreateCadesSignatureAsicE(string digestAlgName, string signaturePolicyIdentifier, List<byte[]> certificates, List<byte[]> certPathRestrictions, string pfxPath, string pfxPassword, List<DataObject> dataObjects, out byte[] asic)
        {
            try
            {
                // default result values
                asic = null;

                if (!isInitialized)
                {
                    errorMessage = "AsicFactoryPki.CreateCadesSignatureAsicE 1: Inicializácia bola neúspešná.";
                    return 102;
                }

                // Allowed on a fresh instance or on a loaded ASiC-E container with CAdES
                // signatures. Any other loaded type gives 103.
                if (this.asic != null && this.GetType() != AsicType.ASiC_E_CMS)
                {
                    errorMessage = "AsicFactoryPki.CreateCadesSignatureAsicE 2: Nepovolený typ operácie.";
                    return 103;
                }

                // set mimeType
                this.asicMimeType = "application/vnd.etsi.asic-e+zip";

                // set dataObjects
                Dictionary<string, byte[]> newDataObjectFiles = new Dictionary<string, byte[]>();
                List<string> previousFileNames = this.dataObjectFiles.Keys.ToList();
                // Two data objects with the same FileName make Add throw, so that case returns
                // 101, not 11.
                foreach (DataObject dataObject in dataObjects)
                {
                    newDataObjectFiles.Add(dataObject.FileName, dataObject.FileData);
                }

                // create random name for signature and manifest to avoid overwrite of file
                var fileID = Guid.NewGuid().ToString().ToLower();

                // get signature path
                string signatureFilePath = Tools.NormalizeUri("META-INF/signature_" + fileID + ".p7s", true);

                // create new instance of Beldebex.CAdES.Signer
                DSignerSvrCades.DSignerSvrCades signer = new DSignerSvrCades.DSignerSvrCades();

                // create new AsicManifest
                AsicManifest manifest = new AsicManifest(signatureFilePath, dataObjects, digestAlgName, false, signer.CalculateHash);
                // With files already in the container, the new manifest must also reference every
                // stored file, so the new signature covers the whole container.
                if (this.dataObjectFiles.Count > 0)
                {
                    // check duplicities with existing document and without signature
                    if (containsDiffFilesWithSameName(this.dataObjectFiles, newDataObjectFiles))
                    {
                        errorMessage = "AsicFactoryPki.CreateCadesSignatureAsicE 3: Kontajnery obsahujú rôzne dátové súbory s rovnakým názvom a cestou.";
                        // The clash is reported before anything is merged, so the stored files are
                        // unchanged when 11 is returned.
                        return 11;
                    }

                    // add new data files not yet contained in the container
                    foreach (KeyValuePair<string, byte[]> newFile in newDataObjectFiles)
                    {
                        // A path already present keeps its stored bytes. Only unknown paths are
                        // added.
                        if (!this.dataObjectFiles.Keys.Contains(newFile.Key))
                        {
                            this.dataObjectFiles.Add(newFile.Key, newFile.Value);
                        }
                    }

                    // references of the new manifest
                    List<AsicManifest.DataObjectReference> fileReferencesTotal = manifest.DataObjectReferences;

                    // merge references from existing manifests
                    foreach (byte[] _signature in this.asicManifests.Values)
                    {
                        {
                            // Each stored manifest is parsed back to recover the references it
                            // already lists.
                            AsicManifest _manifest = new AsicManifest(_signature);

                            // prepare file list
                            foreach (AsicManifest.DataObjectReference dor in _manifest.DataObjectReferences)
                            {
                                // Deduplication by Uri keeps the first entry. The fresh references
                                // come first, so for a repeated path the new manifest's reference
                                // wins. Example: new {a.txt} plus old {a.txt, b.txt} gives a.txt
                                // from the new manifest, then b.txt.
                                if (!fileReferencesTotal.Any(x => x.Uri == dor.Uri))
                                {
                                    fileReferencesTotal.Add(dor);
                                }
                            }
                        }
                    }

                    // create manifest with all references
                    manifest = new AsicManifest(signatureFilePath, fileReferencesTotal, false);
                }
                else
                {
                    // Empty container: the new files become the whole set, and the manifest built
                    // from them already covers everything.
                    this.dataObjectFiles = newDataObjectFiles;
                }

                // get ASiC manifest
                byte[] manifestAsBytes = manifest.GetAsicManifest();

                // add manifest to list of manifests
                string manifestFilePath = Tools.NormalizeUri("META-INF/ASiCManifest_" + fileID + ".xml", true);
                // The manifest shares its GUID with its signature, as ASiCManifest_<guid>.xml
                // pairs with signature_<guid>.p7s. Each call therefore gets fresh paths, and Add
                // does not meet an existing key.
                asicManifests.Add(manifestFilePath, manifestAsBytes);

                // sign with Signer
                int result = signer.Sign(appIdentification, digestAlgName, signaturePolicyIdentifier, certificates, certPathRestrictions, pfxPath, pfxPassword, manifestAsBytes, true, 0, "", true);

                // The manifest bytes are signed, not the data. The files are covered through the
                // digests the manifest lists. The signature is then stored under the path the
                // manifest names.
                if (result != 0)
                {
                    errorMessage = "AsicFactoryPki.CreateCadesSignatureAsicE 4: DSignerSvrCades: " + signer.GetLastErrorMessage();
                    asicManifests.Remove(manifestFilePath);
                    foreach (string addedKey in this.dataObjectFiles.Keys.Except(previousFileNames).ToList())
                    {
                        this.dataObjectFiles.Remove(addedKey);
                    }
                    return result;
                }

                // get signature (CAdES type)
                byte[] signature = signer.GetCAdESSignature();

                // add cades signature to list of CAdES signatures (multiple files possible)
                cadesSignatures.Add(signatureFilePath, signature);

                // create ASiC object for export
                asic = createAsic();

                return 0;
            }
            catch (Exception ex)
            {
                errorMessage = "AsicFactoryPki.CreateCadesSignatureAsicE 5: Neočakávaná chyba: " + ex.ToString();
                asic = null;
                return 101;
            }
        }

        /// <summary>
        /// Prepare ASiC-E manifest for RFC3161 time-stamp
        /// </summary>
        /// <param name="digestAlgName">name of used digest algorithm ('SHA-256', ...)</param>
        /// <param name="dataObjects">list of data objects to be contained in the container</param>
        /// <param name="asicManifest">XML encoded manifest with hash(es) of container data object/objects</param>
        /// <param name="manifestGUID">identifier used in the names of the manifest and time-stamp files</param>
        /// <returns>the result code (0=successful operation, 11=different data files with the same path, 101=unexpected error, 102=when initialization failed, 103=illegal operation type)</returns>
        [ComVisible(false)]
        public int PrepareTimeStampAsicE(string digestAlgName, List<DataObject> dataObjects, out byte[] asicManifest, out string manifestGUID)
        {
            // Assigned before try, so every return, including the early 102 and 103, leaves both
            // out values set.
            asicManifest = null;
            manifestGUID = null;

            try
            {
                if (!isInitialized)
                {
                    errorMessage = "AsicFactory.PrepareTimeStampAsicE 1: Inicializácia bola neúspešná.";
                    return 102;
                }

                // Same type rule as CreateCadesSignatureAsicE: a fresh instance or a loaded ASiC-E
                // container with CAdES signatures.
                if (this.asic != null && this.GetType() != AsicType.ASiC_E_CMS)
                {
                    errorMessage = "AsicFactory.PrepareTimeStampAsicE 2: Nepovolený typ operácie.";
                    return 103;
                }

                // set mimeType
                this.asicMimeType = "application/vnd.etsi.asic-e+zip";

                // set dataObjects
                Dictionary<string, byte[]> newDataObjectFiles = new Dictionary<string, byte[]>();
                // A repeated FileName makes Add throw and yields 101, not 11.
                foreach (DataObject dataObject in dataObjects)
                {
                    newDataObjectFiles.Add(dataObject.FileName, dataObject.FileData);
                }

                // create random name for signature and manifest to avoid overwrite of file
                manifestGUID = Guid.NewGuid().ToString().ToLower();

                // get signatureFile path
                string signatureFilePath = Tools.NormalizeUri("META-INF\\timestamp_" + manifestGUID + ".tst", true);

                // create new instance of Beldebex.CAdES.Signer
                DSignerSvrCades.DSignerSvrCades signer = new DSignerSvrCades.DSignerSvrCades();

                // create new AsicManifest
                AsicManifest manifest = new AsicManifest(signatureFilePath, dataObjects, digestAlgName, true, signer.CalculateHash);
                // The merge follows CreateCadesSignatureAsicE. Here the manifest flag is true and
                // the manifest points at a .tst file instead of a .p7s. The signer is used only
                // for CalculateHash.
                if (this.dataObjectFiles.Count > 0)
                {
                    // check duplicities with existing document and without signature
                    if (containsDiffFilesWithSameName(this.dataObjectFiles, newDataObjectFiles))
                    {
                        errorMessage = "AsicFactory.PrepareTimeStampAsicE 3: Kontajnery obsahujú rôzne dátové súbory s rovnakým názvom a cestou.";
                        return 11;
                    }

                    // add new data files not yet contained in the container
                    foreach (KeyValuePair<string, byte[]> newFile in newDataObjectFiles)
                    {
                        if (!this.dataObjectFiles.Keys.Contains(newFile.Key))
                        {
                            this.dataObjectFiles.Add(newFile.Key, newFile.Value);
                        }
                    }

                    // references of the new manifest
                    List<AsicManifest.DataObjectReference> fileReferencesTotal = manifest.DataObjectReferences;

                    // merge references from existing manifests
                    foreach (byte[] _signature in asicManifests.Values)
                    {
                        {
                            AsicManifest _manifest = new AsicManifest(_signature);

                            // prepare file list
                            foreach (AsicManifest.DataObjectReference dor in _manifest.DataObjectReferences)
                            {
                                // The first entry wins, so the new manifest's reference for a
                                // repeated path is kept.
                                if (!fileReferencesTotal.Any(x => x.Uri == dor.Uri))
                                {
                                    fileReferencesTotal.Add(dor);
                                }
                            }
                        }
                    }
                    // create manifest with all references
                    manifest = new AsicManifest(signatureFilePath, fileReferencesTotal, true);
                }
                else
                {
                    this.dataObjectFiles = newDataObjectFiles;
                }

                // get ASiC manifest
                asicManifest = manifest.GetAsicManifest();

                // add manifest to list of manifests
                string manifestFilePath = Tools.NormalizeUri("META-INF\\ASiCManifest_" + manifestGUID + ".xml", true);
                // Only the manifest is stored; nothing is signed or time-stamped here. The caller
                // gets the bytes to stamp and manifestGUID to name the matching
                // timestamp_<guid>.tst file.
                asicManifests.Add(manifestFilePath, asicManifest);

                return 0;
            }
            catch (Exception ex)
            {
                errorMessage = "AsicFactory.PrepareTimeStampAsicE 4: Neočakávaná chyba: " + ex.ToString();
                asicManifest = null;
                manifestGUID = null;
                return 101;
            }
        }

        /// <summary>
        /// Reports the name and the four-part assembly version as a hand-built JSON object,
        /// {"name":"ASiCFactory .NET","version":"major.minor.build.revision"}. Any failure yields
        /// null.
        /// </summary>
        public string GetVersion()
        {
            try
            {
                return "{" + "\"name\":\"ASiCFactory .NET\"," + "\"version\":\"" + Assembly.GetExecutingAssembly().GetName().Version.ToString() + "\"" + "}";
            }
            catch
            {
                return null;
            }
        }
    }
}
