namespace Lorbenia.Beldebex.DViewerCore.Utils
{
    /// <summary>
    /// Posle TSA request na server casovych peciatok; implementuje ho hostitelska aplikacia
    /// (TimestampClient v DViewerW). Vracia odpoved TSA alebo null, pricom pricinu da do ErrorMessage.
    /// </summary>
    public interface ITimestampRequester
    {
        /// <summary>
        /// Autentifikacia certifikatom, ktory urcuje cryptoResourceLocator.
        /// </summary>
        byte[] GetTimestamp(byte[] tsRequest, string cryptoResourceLocator, string timestampUrl);

        /// <summary>
        /// Bez autentifikacie (vsetko null) alebo s menom a heslom (Basic).
        /// </summary>
        byte[] GetTimestamp(byte[] tsRequest, System.Security.Cryptography.X509Certificates.X509CertificateCollection clientCertificates, string userName, string password, string timestampUrl);

        string ErrorMessage { get; }
    }
}
