using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;

namespace Lorbenia.Beldebex.DSigner
{
    /// <summary>
    /// Certificates and signatures from a PKCS#12 file. GetCertificates remembers the key store it
    /// opened, and Sign signs with the key of the given certificate from it.
    /// </summary>
    public static class CorePkcs12
    {
        private static readonly ILogger LOG = LoggerFactory.GetLogger(typeof(CorePkcs12).FullName);

        private static X509Certificate2Collection keyStore;

        /// <summary>Asks for the password of the named key store; null means cancelled.</summary>
        public delegate string ShowPasswordDialog(string name, bool incorrectPassword);

        public static ShowPasswordDialog ShowPasswordDialogMethod { get; set; }

        /// <summary>
        /// The certificates with a private key in the file. The stored password is tried first;
        /// without one, or when it is wrong, ShowPasswordDialogMethod is asked until the file opens.
        /// Null with an empty errorMessage means the dialog was cancelled, null with a message an
        /// error.
        /// </summary>
        public static List<byte[]> GetCertificates(string name, string filePath, string password, out string errorMessage)
        {
            errorMessage = string.Empty;
            try
            {
                byte[] data = System.IO.File.ReadAllBytes(filePath);
                for (bool incorrect = false; ; incorrect = true)
                {
                    if (string.IsNullOrEmpty(password) || incorrect)
                    {
                        password = ShowPasswordDialogMethod?.Invoke(name, incorrect);
                        if (password == null)
                            return null;
                    }
                    var collection = new X509Certificate2Collection();
                    try
                    {
                        collection.Import(data, password, X509KeyStorageFlags.Exportable);
                    }
                    catch (CryptographicException)
                    {
                        continue;
                    }
                    keyStore = collection;
                    var certificates = new List<byte[]>();
                    foreach (X509Certificate2 certificate in collection)
                        if (certificate.HasPrivateKey)
                            certificates.Add(certificate.RawData);
                    return certificates;
                }
            }
            catch (Exception ex)
            {
                LOG.Error("CorePkcs12.GetCertificates: " + filePath, ex);
                errorMessage = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Signs data (hashed here with digestAlg) with the key of certificate from the last opened
        /// key store.
        /// </summary>
        public static async Task<Core.SignResult> Sign(byte[] certificate, byte[] data, Core.DigestAlgs digestAlg, Core.SignatureAlgs signatureAlg)
        {
            return await Task.Run(() =>
            {
                try
                {
                    string thumbprint = new X509Certificate2(certificate).Thumbprint;
                    X509Certificate2 signer = null;
                    if (keyStore != null)
                        foreach (X509Certificate2 c in keyStore)
                            if (c.HasPrivateKey && c.Thumbprint == thumbprint)
                                signer = c;
                    if (signer == null)
                        return new Core.SignResult(null, "CorePkcs12.Sign: the certificate's key is not in the opened key store.");

                    var hash = new HashAlgorithmName(digestAlg.ToString());
                    switch (signatureAlg)
                    {
                        case Core.SignatureAlgs.RSA:
                            return new Core.SignResult(signer.GetRSAPrivateKey().SignData(data, hash, RSASignaturePadding.Pkcs1), null);
                        case Core.SignatureAlgs.RSAandMGF1:
                            return new Core.SignResult(signer.GetRSAPrivateKey().SignData(data, hash, RSASignaturePadding.Pss), null);
                        case Core.SignatureAlgs.ECDSA:
                            return new Core.SignResult(signer.GetECDsaPrivateKey().SignData(data, hash), null);
                        default:
                            return new Core.SignResult(signer.GetDSAPrivateKey().SignData(data, hash), null);
                    }
                }
                catch (Exception ex)
                {
                    LOG.Error("CorePkcs12.Sign", ex);
                    return new Core.SignResult(null, "CorePkcs12.Sign: " + ex.Message);
                }
            });
        }
    }
}
