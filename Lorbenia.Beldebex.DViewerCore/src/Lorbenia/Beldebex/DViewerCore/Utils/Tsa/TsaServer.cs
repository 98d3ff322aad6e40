namespace Lorbenia.Beldebex.DViewerCore.Utils.Tsa
{
    /// <summary>
    /// Nastavenie servera casovych peciatok (TSA), as the hosts' time-stamp settings keep it and
    /// Parameters hands it on. Only one URI group is used per request; TsaAuthType picks which.
    /// </summary>
    public class TsaServer
    {
        public string TsaName;                          //Identifikacny nazov
        public bool Default;
        /// <summary>
        /// Algorithm name, e.g. "SHA-256".
        /// </summary>
        public string DigestAlg;                        //Digest
        /// <summary>
        /// Null or empty: the request names no policy and the TSA applies its own.
        /// </summary>
        public string TsaPolicyId;                      //Policy OID

        public enum AuthType                            //Typ autentifikacie
        {
            WithoutAuth = 0,
            AuthWithPass = 1,
            AuthWithCert = 2
        }

        public AuthType TsaAuthType;
        public string TsaAuthNoUri;
        public string TsaAuthCertUri;
        public string TsaAuthCertCryptoResourceLocator;
        public string TsaAuthBasicUri;
        public string TsaAuthBasicUserName;
        /// <summary>
        /// Stored encrypted (Lorbenia.Commons.Cryptography.Aes); decrypted only for the request.
        /// </summary>
        public string TsaAuthBasicPassword;
    }
}
