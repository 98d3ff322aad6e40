namespace Lorbenia.Beldebex.DSigner.Common.Utils
{
    /// <summary>
    /// Extended key usage OIDs (RFC 5280, id-kp) that certificate filter rules name.
    /// </summary>
    internal static class OID_Validation
    {
        public const string ServerAuth = "1.3.6.1.5.5.7.3.1";
        public const string ClientAuth = "1.3.6.1.5.5.7.3.2";
        public const string CodeSigning = "1.3.6.1.5.5.7.3.3";
        public const string EmailProtection = "1.3.6.1.5.5.7.3.4";
        public const string TimeStamping = "1.3.6.1.5.5.7.3.8";
        public const string OCSPSigning = "1.3.6.1.5.5.7.3.9";
    }
}
