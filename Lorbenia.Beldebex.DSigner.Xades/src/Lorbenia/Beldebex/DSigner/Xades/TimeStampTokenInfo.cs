using System;

namespace Lorbenia.Beldebex.DSigner.Xades
{
    /// <summary>
    /// Data of a verified RFC 3161 time-stamp token, as read by Tsp.GetTimeStampTokenInfo.
    /// </summary>
    public class TimeStampTokenInfo
    {
        /// <summary>
        /// Holds the arrays as passed, so a caller changing them also changes this object. Tsp sets
        /// TsTime to DateTimeKind.Utc.
        /// </summary>
        public TimeStampTokenInfo(byte[] tsToken, byte[] tsCertificate, DateTime tsTime, Core.DigestAlgs messageImprintDigestAlg,
            byte[] messageImprint, string tsaIdentification, string tsaPolicy, long nonce)
        {
            TsToken = tsToken;
            TsCertificate = tsCertificate;
            TsTime = tsTime;
            MessageImprintDigestAlg = messageImprintDigestAlg;
            MessageImprint = messageImprint;
            TsaIdentification = tsaIdentification;
            TsaPolicy = tsaPolicy;
            Nonce = nonce;
        }

        public byte[] TsToken { get; }
        public byte[] TsCertificate { get; }
        public DateTime TsTime { get; }
        public Core.DigestAlgs MessageImprintDigestAlg { get; }
        public byte[] MessageImprint { get; }
        public string TsaIdentification { get; }
        public string TsaPolicy { get; }
        /// <summary>
        /// -1 when the token has no nonce.
        /// </summary>
        public long Nonce { get; }
    }
}
