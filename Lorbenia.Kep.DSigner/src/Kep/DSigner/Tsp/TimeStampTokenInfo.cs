/*
 * Carries the fields of one time-stamp token as a plain read-only record. The raw token and TSA
 * certificate bytes sit beside the values taken from them: the time, the message imprint and its
 * digest algorithm, the TSA name and policy, and the nonce. Everything is set once by the internal
 * constructor, so only code in this assembly can build one. Every property hands back the stored
 * value as it is.
 */
using System;
using Lorbenia.Kep.DSigner.Digest;

namespace Lorbenia.Kep.DSigner.Tsp
{
    internal class TimeStampTokenInfo
    {
        private byte[] tsToken;
        private byte[] tsCertificate;
        private DateTime tsTime;
        private byte[] messageImprint;
        private DigestAlgs messageImprintDigestAlg;
        private string tsaIdentification;
        private string tsaPolicy;
        /// <summary>
        /// Kept as a 64-bit long, so a nonce that does not fit in a signed long cannot be held
        /// here.
        /// </summary>
        private long nonce;

        /// <summary>
        /// The parameter order differs from the field order: the digest algorithm comes before the
        /// imprint bytes. Callers must pass them in that order.
        /// </summary>
        internal TimeStampTokenInfo(byte[] tsToken, byte[] tsCertificate, DateTime tsTime,
            DigestAlgs messageImprintDigestAlg, byte[] messageImprint, string tsaIdentification, string tsaPolicy, long nonce)
        {
            this.tsToken = tsToken;
            this.tsCertificate = tsCertificate;
            this.tsTime = tsTime;
            this.messageImprint = messageImprint;
            this.messageImprintDigestAlg = messageImprintDigestAlg;
            this.tsaIdentification = tsaIdentification;
            this.tsaPolicy = tsaPolicy;
            this.nonce = nonce;
        }

        /// <summary>
        /// Byte-array properties return the stored arrays themselves, so a caller that writes into
        /// them changes this record too.
        /// </summary>
        public byte[] TsToken
        {
            get
            {
                return this.tsToken;
            }
        }

        public byte[] TsCertificate
        {
            get
            {
                return this.tsCertificate;
            }
        }

        public DateTime TsTime
        {
            get
            {
                return this.tsTime;
            }
        }

        public DigestAlgs MessageImprintDigestAlg
        {
            get
            {
                return this.messageImprintDigestAlg;
            }
        }

        public byte[] MessageImprint
        {
            get
            {
                return this.messageImprint;
            }
        }

        public string TsaIdentification
        {
            get
            {
                return this.tsaIdentification;
            }
        }

        public string TsaPolicy
        {
            get
            {
                return this.tsaPolicy;
            }
        }

        public long Nonce
        {
            get
            {
                return this.nonce;
            }
        }
    }
}
