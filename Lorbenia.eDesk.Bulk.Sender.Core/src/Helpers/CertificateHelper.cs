/*
 * Imports a certificate file into the local machine's personal store and finds certificates there
 * by serial number. ImportCertificate reports a password failure through its out flag and returns
 * null instead of throwing. FindCertificateBySerialNumber returns null when the store cannot be
 * read or holds no match.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using log4net;

namespace Lorbenia.eDesk.Bulk.Sender.Core.Helpers {
    public static class CertificateHelper {
        private static readonly ILog __logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        public static X509Certificate2 ImportCertificate(string certificatePath, string password, out bool isUnderPassword) {
            X509Certificate2 certificate = null;
            isUnderPassword = false;

            X509Store store = new X509Store(StoreName.My, StoreLocation.LocalMachine);

            try {
                // MachineKeySet and PersistKeySet keep the private key in the machine key store
                // after this object goes away, so a certificate added to the LocalMachine store
                // can later be found with a usable key.
                certificate = new X509Certificate2(certificatePath, password, X509KeyStorageFlags.MachineKeySet | X509KeyStorageFlags.Exportable | X509KeyStorageFlags.PersistKeySet);

                store.Open(OpenFlags.ReadWrite);
                store.Add(certificate);
            }
            catch (System.Security.Cryptography.CryptographicException ex) {
                const int ERROR_DECRYPTION_FAILED = 86;

                // Only the low 16 bits of HResult are compared, so a Win32 code wrapped in an
                // HRESULT, such as 0x80070056, matches 86 here; any other CryptographicException
                // is rethrown after the finally block disposes the store.
                if ((ex.HResult & 0xFFFF) == ERROR_DECRYPTION_FAILED) {
                    isUnderPassword = true;

                    return null;
                }

                throw;
            }
            catch (Exception ex) {
                // Other failures are only logged: the method returns null if loading failed, or
                // the loaded certificate if only opening the store or adding to it failed.
                __logger.Error(ex.Message, ex);
            }
            finally {
                store.Dispose();
            }

            return certificate;
        }

        public static X509Certificate2 FindCertificateBySerialNumber(string serialNumber) {
            X509Certificate2 certificateItem = null;
            try {
                using (X509Store store = new X509Store(StoreName.My, StoreLocation.LocalMachine)) {
                    store.Open(OpenFlags.MaxAllowed);

                    // With validOnly false, expired or untrusted certificates also match; when
                    // there are several, the first one is used.
                    var collection = store.Certificates.Find(X509FindType.FindBySerialNumber, serialNumber, false);

                    if (collection.Count > 0) {
                        certificateItem = collection[0];

                        // Reading the private key here makes key-access errors surface inside this
                        // try; since certificateItem is already set, such an error still returns
                        // the certificate.
                        _ = certificateItem.PrivateKey;
                        using (var key = certificateItem.GetRSAPrivateKey()) { }

                        _ = certificateItem.PrivateKey;
                    }
                }
            } catch {
                // ignore
            }

            return certificateItem;
        }
    }
}
