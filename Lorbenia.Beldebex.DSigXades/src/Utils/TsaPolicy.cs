/*
 * Holds the settings of one timestamp-authority policy: an identifier and its regex, a validity
 * window from NotBefore to NotAfter, the allowed message-imprint digest algorithms and a default
 * timestamp digest algorithm. Values are fixed by the constructor and exposed through read-only
 * properties, with nothing validated.
 */
using System;
using System.Collections.Generic;

namespace Lorbenia.Beldebex.DSigXades.Utils
{
    class TsaPolicy
    {
        private String tsaPolicyIdentifier = "";
        public String TsaPolicyIdentifier
        {
            get
            {
                return tsaPolicyIdentifier;
            }
        }

        private String tsaPolicyIdentifierRegex = "";
        public String TsaPolicyIdentifierRegex
        {
            get
            {
                return tsaPolicyIdentifierRegex;
            }
        }

        private System.DateTime notBefore;
        public System.DateTime NotBefore
        {
            get
            {
                return notBefore;
            }
        }

        private System.DateTime notAfter;
        public System.DateTime NotAfter
        {
            get
            {
                return notAfter;
            }
        }

        /// <summary>
        /// The caller's list reference is stored and returned as is, so changes made through either
        /// reference appear in both.
        /// </summary>
        private List<String> messageImprintAlgorithmConstraints;
        public List<String> MessageImprintAlgorithmConstraints
        {
            get
            {
                return messageImprintAlgorithmConstraints;
            }
        }

        private String defaultTimeStampDigestAlg;
        public String DefaultTimeStampDigestAlg
        {
            get
            {
                return defaultTimeStampDigestAlg;
            }
        }

        /// <summary>
        /// Stores each argument unchanged; null strings or a null list are kept as given, replacing
        /// the empty-string field defaults.
        /// </summary>
        public TsaPolicy(String tsaPolicyIdentifier, String tsaPolicyIdentifierRegex, System.DateTime notBefore, System.DateTime notAfter, List<String> messageImprintAlgorithmConstraints, String defaultTimeStampDigestAlg)
        {
            this.tsaPolicyIdentifier = tsaPolicyIdentifier;
            this.tsaPolicyIdentifierRegex = tsaPolicyIdentifierRegex;
            this.notBefore = notBefore;
            this.notAfter = notAfter;
            this.messageImprintAlgorithmConstraints = messageImprintAlgorithmConstraints;
            this.defaultTimeStampDigestAlg = defaultTimeStampDigestAlg;
        }
    }
}
