/*
 * Holds the settings of one time-stamp authority policy and exposes them read-only: the identifier
 * and its regex, the validity period, the allowed message-imprint digest algorithms and a default
 * digest algorithm. The constructor overwrites the string.Empty defaults, so null arguments stay
 * null.
 */
using System;
using System.Collections.Generic;

namespace Lorbenia.Beldebex.DSigner.Common.Utils
{
    public class TsaPolicy
    {
        private string tsaPolicyIdentifier = string.Empty;
        private string tsaPolicyIdentifierRegex = string.Empty;
        private DateTime notBefore;
        private DateTime notAfter;
        private List<string> messageImprintAlgorithmConstraints;
        private string defaultTimeStampDigestAlg = string.Empty;

        public TsaPolicy(string tsaPolicyIdentifier,
                                        string tsaPolicyIdentifierRegex,
                                        DateTime notBefore, DateTime notAfter,
                                        List<string> messageImprintAlgorithmConstraints,
                                        string defaultTimeStampDigestAlg)
        {
            this.tsaPolicyIdentifier = tsaPolicyIdentifier;
            this.tsaPolicyIdentifierRegex = tsaPolicyIdentifierRegex;
            this.notBefore = notBefore;
            this.notAfter = notAfter;
            this.messageImprintAlgorithmConstraints = messageImprintAlgorithmConstraints;
            this.defaultTimeStampDigestAlg = defaultTimeStampDigestAlg;
        }

        public string TsaPolicyIdentifier => tsaPolicyIdentifier;
        public string TsaPolicyIdentifierRegex => tsaPolicyIdentifierRegex;

        public DateTime NotBefore => notBefore;

        public DateTime NotAfter => notAfter;

        /// <summary>
        /// Returns the list passed to the constructor, not a copy, so changes made by callers show
        /// up here.
        /// </summary>
        public List<string> MessageImprintAlgorithmConstraints => messageImprintAlgorithmConstraints;

        public string DefaultTimeStampDigestAlg => defaultTimeStampDigestAlg;
    }
}
