using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using Lorbenia.Beldebex.DSigner.Common;
using Lorbenia.Beldebex.DSigner.Common.FormsWPF;
using LicenseObject = Lorbenia.Beldebex.DSigner.Common.Licensing.LicenseObject;
using LicensingTools = Lorbenia.Beldebex.DSigner.Common.Licensing.Tools;
using Lorbenia.Beldebex.DSigner.Common.Utils;
using Lorbenia.Kep.DSigner.Error;
using Lorbenia.Kep.DSigner.Pades;
using Lorbenia.Kep.DSigner.Pdf;
using Lorbenia.Kep.DSigner.Signers;
using KepDSignerException = Lorbenia.Kep.DSigner.Error.DSignerException;
using DSignerException = Lorbenia.Beldebex.DSigner.Common.DSignerException;

namespace Lorbenia.Beldebex.DSigner.Pades
{
    /// <summary>
    /// Whether the PAdES signature gets a visible appearance: as the user's PAdES settings say,
    /// always, or never.
    /// </summary>
    public enum VisualSignaturePresence
    {
        By_User_Settings,
        Shall_Be_Present,
        Shall_Not_Be_Present
    }

    /// <summary>
    /// PAdES signer of the DSigner family (the PAdES invoker of the DBridge plug-in creates it by
    /// type): loads a PDF, checks or converts PDF/A, places the signature appearance, signs with
    /// a certificate the user picks (Windows store or PKCS#11 token) and runs the time-stamp flow.
    /// The PDF work is done by the PAdES engine (PadesSignature, PdfACompliance); settings,
    /// language and the certificate dialog come from the DSigner common library. Errors are
    /// thrown as DSignerException with the engine's code.
    /// </summary>
    public class PadesBpSig
    {
        private PadesSignature pades;
        private byte[] convertedPdfa;
        private byte[] signingCertificate;

        private string certificateFilterId;
        private int width = -2;
        private int height = -2;
        private bool ocspCheck;
        private bool crlCheck;
        private Core.DigestAlgs ocspCertIDhashAlgorithm;
        private string ocspCertIDhashAlgorithmFromApi;

        // appearance, reason, location and contact set through the API win over the user's settings
        private bool appearanceFromApi;
        private bool reasonFromApi, locationFromApi, contactInfoFromApi;

        /// <summary>
        /// Reads the DSigner configuration and language, then prepares the engine; a configuration
        /// that can't be read leaves the defaults, as in XadesSig.
        /// </summary>
        public void Initialize()
        {
            try
            {
                ConfigReader.Initialize();
                LanguageReader.ParseLanguage(ConfigReader.CurrentLanguage, out LanguageReader.SupportedLanguages la);
                LanguageReader.SetLanguage(la);
                ocspCheck = ConfigReader.OcspCheck;
                crlCheck = ConfigReader.CrlCheck;
                ocspCertIDhashAlgorithm = ConfigReader.OcspCertIDhashAlgorithm;
                ocspCertIDhashAlgorithmFromApi = null;
            }
            catch
            {
            }

            pades = new PadesSignature();
            Run(() =>
            {
                pades.Initialize();
                appearanceFromApi = reasonFromApi = locationFromApi = contactInfoFromApi = false;
                signingCertificate = null;
            });
        }

        public string GetVersion()
        {
            return typeof(PadesBpSig).Assembly.GetName().Version.ToString();
        }

        public void LoadPdf(byte[] pdfData, string pdfPassword)
        {
            Run(() =>
            {
                pades.LoadPdf(pdfData, pdfPassword);
                appearanceFromApi = false;
            });
        }

        /// <summary>
        /// Throws INVALID_CONFORMANCE with the list of PDF/A errors when the PDF doesn't meet the level.
        /// </summary>
        public void CheckPDFACompliance(byte[] pdfData, string pdfPassword, RequiredConformanceLevel reqLevel)
        {
            Run(() =>
            {
                PdfACompliance compliance = new PdfACompliance();
                compliance.LoadPdf(pdfData, pdfPassword);
                if (!compliance.CheckPDFACompliance(reqLevel))
                    throw new DSignerException((int)ErrorCode.INVALID_CONFORMANCE, compliance.GetCheckPDFAResult());
            });
        }

        /// <summary>
        /// The result is read with GetConvertedPDFA.
        /// </summary>
        public void ConvertToPDFA(byte[] pdfData, string pdfPassword, RequiredConformanceLevel reqLevel)
        {
            Run(() =>
            {
                convertedPdfa = null;
                PdfACompliance compliance = new PdfACompliance();
                compliance.LoadPdf(pdfData, pdfPassword);
                compliance.ConvertToPDFA(reqLevel);
                convertedPdfa = compliance.GetConvertedPDFA();
            });
        }

        public byte[] GetConvertedPDFA()
        {
            return convertedPdfa;
        }

        public string[] GetSignatureFrames()
        {
            return Run(() => pades.GetSignatureFrames().ToArray());
        }

        public int GetSignatureCount()
        {
            return Run(() => pades.GetSignatureCount());
        }

        /// <summary>
        /// Takes a zip (base64) of configuration files under the names the DSigner configuration
        /// folder uses; files that aren't in it are read from that folder.
        /// </summary>
        public void LoadConfiguration(string configsZipBase64)
        {
            if (string.IsNullOrWhiteSpace(configsZipBase64))
                return;

            Run(() =>
            {
                Dictionary<string, string> files = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                using (ZipArchive zip = new ZipArchive(new MemoryStream(Convert.FromBase64String(configsZipBase64)), ZipArchiveMode.Read))
                {
                    foreach (ZipArchiveEntry entry in zip.Entries)
                    {
                        using (StreamReader reader = new StreamReader(entry.Open(), Encoding.UTF8))
                            files[entry.FullName] = Tools.RemoveBOM(reader.ReadToEnd());
                    }
                }

                Func<string, string> file = name => files.TryGetValue(name, out string text) ? text : null;
                ConfigReader.Initialize(file("Configuration.xml"), file("SignaturePolicies.xml"), file("PadesSignaturePolicies.xml"), file("TsaPolicies.xml"),
                    file("CertificateFilters.xml"), null, null, file("PadesConfiguration.xml"));
            });
        }

        public string SetLanguage(string langCode)
        {
            if (!LanguageReader.ParseLanguage(langCode, out LanguageReader.SupportedLanguages la))
                LanguageReader.ParseLanguage(ConfigReader.CurrentLanguage, out la);
            LanguageReader.SetLanguage(la);
            return la.ToString();
        }

        public void SetCertificateFilter(string filterID)
        {
            certificateFilterId = filterID;
        }

        /// <summary>
        /// Size of the certificate dialog; -2, -2 leaves its own size.
        /// </summary>
        public void SetWindowSize(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public void SetRevocationChecking(bool ocspCheck, bool crlCheck, string ocspCertIDhashAlgorithm)
        {
            this.ocspCheck = ocspCheck;
            this.crlCheck = crlCheck;
            ocspCertIDhashAlgorithmFromApi = ocspCertIDhashAlgorithm;
        }

        public void SetContactInfo(string contactInfo)
        {
            Run(() => pades.SetContactInfo(contactInfo));
            contactInfoFromApi = true;
        }

        public void SetLocation(string location)
        {
            Run(() => pades.SetLocation(location));
            locationFromApi = true;
        }

        public void SetReason(string reason)
        {
            Run(() => pades.SetReason(reason));
            reasonFromApi = true;
        }

        /// <summary>
        /// A frame of the document by its name (null: the first empty frame).
        /// </summary>
        public void SetSignatureAppearancePosition(string frameId)
        {
            Run(() => pades.SetSignatureAppearancePosition(frameId));
            appearanceFromApi = true;
        }

        public void SetSignatureAppearancePosition(int pageNumber, double topLeftX, double topLeftY, double bottomRightX, double bottomRightY)
        {
            Run(() => pades.SetSignatureAppearancePosition(pageNumber, topLeftX, topLeftY, bottomRightX, bottomRightY));
            appearanceFromApi = true;
        }

        /// <summary>
        /// The PAdES engine has a single layout for text and picture, so the alignment isn't applied.
        /// </summary>
        public void SetSignatureAppearanceText(string text, SignatureAppearance.TextAlignmentTypeInternal alignment)
        {
            Run(() => pades.SetSignatureAppearanceText(text));
            appearanceFromApi = true;
        }

        /// <summary>
        /// PNG or JPEG; the engine places the picture itself (see SetSignatureAppearanceText).
        /// </summary>
        public void SetSignatureAppearancePicture(byte[] picture, SignatureAppearance.PicturePositionTypeInternal position)
        {
            Run(() => pades.SetSignatureAppearancePicture(picture));
            appearanceFromApi = true;
        }

        /// <summary>
        /// Signs the loaded PDF (converted to reqLevel first when convert is set). The licence
        /// check and the certificate dialog come first; a closed dialog throws PIN_INTERRUPT.
        /// </summary>
        public void Sign(string digestAlgUri, string signaturePolicyIdentifier, RequiredConformanceLevel reqLevel, bool convert, VisualSignaturePresence visualSignature)
        {
            Run(() =>
            {
                if (!LicensingTools.CheckLicenseWPF(new List<LicenseObject>()))
                    throw new DSignerException((int)ErrorCode.INIT_FAILED, "The licence of the signer is not valid.");

                SignaturePolicy policy = ConfigReader.NoSigPolicyPades;
                if (!string.IsNullOrEmpty(signaturePolicyIdentifier))
                {
                    if (!ConfigReader.SetSignaturePolicyPades(signaturePolicyIdentifier))
                        throw new DSignerException((int)ErrorCode.SIGPOLICY_ERROR, "Unknown signature policy: " + signaturePolicyIdentifier);
                    policy = ConfigReader.SigPolicyPades;
                }
                if (string.IsNullOrEmpty(digestAlgUri) && policy != null)
                    digestAlgUri = policy.SignaturePolicyDefaultDigestAlg;
                if (!Core.ParseDigestAlg(digestAlgUri, out Core.DigestAlgs digestAlg))
                    throw new DSignerException((int)ErrorCode.DEFDIGESTALG_EMPTY, "Unknown digest algorithm: " + digestAlgUri);

                // as in XadesSig: the OCSP hash algorithm given through the API must be known
                if (ocspCheck && ocspCertIDhashAlgorithmFromApi != null && !Core.ParseDigestAlg(ocspCertIDhashAlgorithmFromApi, out ocspCertIDhashAlgorithm))
                    throw new DSignerException((int)ErrorCode.DIGESTALG_SIGPOLICY_ERROR, "Unknown OCSP CertID hash algorithm: " + ocspCertIDhashAlgorithmFromApi);

                ApplyUserSettings(visualSignature);

                byte[] certificate = ChooseCertificate(out ProviderBase provider, out byte[] ckaId);
                if (certificate == null)
                    throw new DSignerException((int)ErrorCode.PIN_INTERRUPT, "No certificate was chosen.");

                pades.SetSigner(new CertificateSigner(provider, ckaId, digestAlg));
                // the engine reads a digest name ("SHA256"), not a URI or OID: it gets the parsed algorithm's name
                pades.Sign(digestAlg.ToString(), string.IsNullOrEmpty(signaturePolicyIdentifier) ? null : signaturePolicyIdentifier, new List<byte[]> { certificate }, null, reqLevel, convert);
                signingCertificate = certificate;
            });
        }

        /// <summary>
        /// Reason, location, contact and appearance that the caller didn't set come from the user's
        /// PAdES settings; without an appearance the signature stays invisible.
        /// </summary>
        private void ApplyUserSettings(VisualSignaturePresence visualSignature)
        {
            PadesConfig settings = ConfigReader.PadesSettings;
            if (settings != null)
            {
                if (!reasonFromApi) pades.SetReason(settings.Reason);
                if (!locationFromApi) pades.SetLocation(settings.Location);
                if (!contactInfoFromApi) pades.SetContactInfo(settings.ContactInfo);
            }

            bool visible = visualSignature == VisualSignaturePresence.Shall_Be_Present
                || (visualSignature == VisualSignaturePresence.By_User_Settings && settings != null && settings.InsertVisualSignature == true);
            if (!visible)
            {
                pades.SetSignatureAppearanceText(null);
                pades.SetSignatureAppearancePicture(null);
            }
            else if (!appearanceFromApi && settings != null)
            {
                SignatureAppearance appearance = settings.VisualSignature;
                if (!string.IsNullOrEmpty(appearance.RequiredFrameId))
                    pades.SetSignatureAppearancePosition(appearance.RequiredFrameId);
                else if (appearance.Rect != null)
                    pades.SetSignatureAppearancePosition(appearance.PageNumber, appearance.Rect.X1, appearance.Rect.Y1, appearance.Rect.X2, appearance.Rect.Y2);
                pades.SetSignatureAppearanceText(SignatureTexts.GetSignatureText());
                pades.SetSignatureAppearancePicture(appearance.Picture);
            }
        }

        /// <summary>
        /// The DSigner certificate dialog (WPF): Windows store, PKCS#11 token or PKCS#12 file,
        /// with the certificate filter and revocation checking set on this signer.
        /// </summary>
        private byte[] ChooseCertificate(out ProviderBase provider, out byte[] ckaId)
        {
            frmEnumCerts enumCertificates = new frmEnumCerts(certificateFilterId, DateTime.Now, ocspCheck, crlCheck, ocspCertIDhashAlgorithm);
            if (width > 0 && height > 0)
            {
                enumCertificates.Width = width;
                enumCertificates.Height = height;
            }
            provider = null;
            ckaId = null;
            if (enumCertificates.ShowDialog() != true)
                return null;

            provider = enumCertificates.SelectedProvider;
            ckaId = enumCertificates.SelectedCkaId;
            if (enumCertificates.StoredSigningCertificate != null)
                Cache.CacheManager.StoreSigningCertificate(enumCertificates.StoredSigningCertificate);
            return enumCertificates.SelectedCertificate;
        }

        public string GetSignerIdentification()
        {
            return Run(() => pades.GetSignerIdentification());
        }

        public DateTime GetSigningTimeUtc()
        {
            return Run(() => pades.GetSigningTimeUtc());
        }

        public byte[] GetSigningCertificate()
        {
            return signingCertificate;
        }

        public byte[] GetPAdESSignature()
        {
            return Run(() => pades.GetPAdESSignature());
        }

        public byte[] GetSignatureTimeStampRequest(string reqPolicy, string digestAlgUri)
        {
            return Run(() => pades.GetSignatureTimeStampRequest(reqPolicy, digestAlgUri));
        }

        public byte[] GetSignatureTimeStampRequest(string reqPolicy, string digestAlgUri, long nonce, bool certReq, string extensions)
        {
            return Run(() => pades.GetSignatureTimeStampRequest(reqPolicy, digestAlgUri, nonce, certReq, extensions));
        }

        /// <summary>
        /// Embeds the TSA's token in the signed PDF; the result is read with GetPAdESSignatureWithTimestamp.
        /// </summary>
        public void CreatePAdESSignatureWithTimestamp(byte[] tsToken, byte[] tsCert)
        {
            Run(() => pades.CreatePAdESSignatureWithTimestamp(tsToken, tsCert));
        }

        public byte[] GetPAdESSignatureWithTimestamp()
        {
            return Run(() => pades.GetPAdESSignatureWithTimestamp());
        }

        public byte[] GetSignatureTimeStampCert()
        {
            return Run(() =>
            {
                string cert = pades.GetSignatureTimeStampCert();
                return string.IsNullOrEmpty(cert) ? null : Convert.FromBase64String(cert);
            });
        }

        public DateTime GetSignatureTimeStampTimeUtc()
        {
            return Run(() => pades.GetSignatureTimeStampTimeUtc());
        }

        public byte[] GetSignatureTimeStampToken()
        {
            return Run(() => pades.GetSignatureTimeStampToken());
        }

        public string GetTSAIdentification()
        {
            return Run(() => pades.GetTSAIdentification());
        }

        /// <summary>
        /// This signer's certificate dialog offers no mobile signing, so there is nothing to switch off.
        /// </summary>
        public void DisableMobileSigning()
        {
        }

        private void Run(Action action)
        {
            Run<object>(() => { action(); return null; });
        }

        /// <summary>
        /// Engine errors come out as DSignerException with the engine's code and its detail.
        /// </summary>
        private T Run<T>(Func<T> func)
        {
            if (pades == null)
                throw new DSignerException((int)ErrorCode.INIT_FAILED, "PadesBpSig is not initialized.");
            try
            {
                return func();
            }
            catch (KepDSignerException e)
            {
                object detail = e.GetData();
                throw new DSignerException(e.GetCode(), detail == null ? e.Message : e.Message + " " + detail);
            }
        }

        /// <summary>
        /// Signs the DigestInfo the engine hands over with the chosen certificate's key: through
        /// the Windows store (the digest inside the DigestInfo) or the PKCS#11 token (the DigestInfo
        /// itself, PIN asked by the DSigner PIN dialog).
        /// </summary>
        private class CertificateSigner : ISigner
        {
            private readonly ProviderBase provider;
            private readonly byte[] ckaId;
            private readonly Core.DigestAlgs digestAlg;

            public CertificateSigner(ProviderBase provider, byte[] ckaId, Core.DigestAlgs digestAlg)
            {
                this.provider = provider;
                this.ckaId = ckaId;
                this.digestAlg = digestAlg;
            }

            public void SignHash(byte[] certificateData, byte[] dataToSign, out byte[] signatureValue)
            {
                Core.SignResult result;
                if (provider is WinSystemStoreProvider)
                {
                    int digestLength = Core.ComputeDigest(new byte[0], digestAlg).Length;
                    byte[] digest = dataToSign.Skip(dataToSign.Length - digestLength).ToArray();
                    result = Wait(() => Core.Sign(certificateData, Core.SignatureAlgs.RSA, digest, null, digestAlg));
                }
                else if (provider is Pkcs11Provider)
                {
                    CorePkcs11.TokenPinDisplayName = ((Pkcs11Provider)provider).GetTokenPinDisplayName();
                    CorePkcs11.SignaturePinDisplayName = ((Pkcs11Provider)provider).GetSignaturePinDisplayName();
                    CorePkcs11.ShowPinDialogMethod = (providerName, pinName, minLength, maxLength, incorrect) =>
                    {
                        frmPinDialog pinDialog = new frmPinDialog(providerName, pinName, minLength, maxLength, incorrect);
                        return pinDialog.ShowDialog() == true ? pinDialog.PIN : null;
                    };
                    result = Wait(() => CorePkcs11.Sign(certificateData, ckaId, dataToSign));
                }
                else
                {
                    // a PKCS#12 key signs whole data, but the engine hands over only its digest
                    throw new DSignerException((int)ErrorCode.SIGN_FAILED, "The chosen certificate store can't sign a PAdES signature.");
                }

                if (result.Signature == null)
                    throw new DSignerException((int)ErrorCode.SIGN_FAILED, result.ErrorMessage);
                signatureValue = result.Signature;
            }

            /// <summary>
            /// Runs the signing call on this (STA) thread and keeps its dispatcher going until the
            /// call ends, so the PIN dialog it opens belongs to this thread.
            /// </summary>
            private static Core.SignResult Wait(Func<System.Threading.Tasks.Task<Core.SignResult>> start)
            {
                System.Threading.SynchronizationContext.SetSynchronizationContext(new System.Windows.Threading.DispatcherSynchronizationContext());
                System.Threading.Tasks.Task<Core.SignResult> task = start();
                System.Windows.Threading.DispatcherFrame frame = new System.Windows.Threading.DispatcherFrame();
                task.ContinueWith(t => frame.Continue = false);
                System.Windows.Threading.Dispatcher.PushFrame(frame);
                return task.Result;
            }
        }
    }
}
