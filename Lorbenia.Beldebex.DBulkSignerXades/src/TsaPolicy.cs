/*
 * Holds the parameters of a timestamp authority policy as read-only data set once by the
 * constructor. These are an exact identifier and an identifier regex, a validity window from
 * NotBefore to NotAfter, the allowed message-imprint algorithms and the default timestamp digest
 * algorithm. Nothing is validated here, so null values pass through unchanged.
 */
using System;
using System.Windows.Forms;
using Lorbenia.Beldebex.DSignerSvrXades;
using System.Collections.Generic;

namespace Lorbenia.Beldebex.DBulkSignerXades
{
    /// <summary>
    /// Trieda pre generovanie objektu TsaPolicy 
    /// </summary>
    class TsaPolicy
    {
        private string tsaPolicyIdentifier = "";
        /// <summary>
        /// Kept alongside the exact identifier as a separate string, with no compilation or check
        /// at construction.
        /// </summary>
        private string tsaPolicyIdentifierRegex = "";
        private DateTime notBefore;
        private DateTime notAfter;
        /// <summary>
        /// The caller's list is stored itself, so later additions or removals show through
        /// MessageImprintAlgorithmConstraints.
        /// </summary>
        private List<string> messageImprintAlgorithmConstraints;
        private string defaultTimeStampDigestAlg = "";

        public TsaPolicy(string tsaPolicyIdentifier, string tsaPolicyIdentifierRegex, DateTime notBefore, DateTime notAfter, List<string> messageImprintAlgorithmConstraints, string defaultTimeStampDigestAlg)
        {
            this.tsaPolicyIdentifier = tsaPolicyIdentifier;
            this.tsaPolicyIdentifierRegex = tsaPolicyIdentifierRegex;
            this.notBefore = notBefore;
            this.notAfter = notAfter;
            this.messageImprintAlgorithmConstraints = messageImprintAlgorithmConstraints;
            this.defaultTimeStampDigestAlg = defaultTimeStampDigestAlg;
        }

        public string TsaPolicyIdentifier
        {
            get { return tsaPolicyIdentifier; }
        }

        public string TsaPolicyIdentifierRegex
        {
            get { return tsaPolicyIdentifierRegex; }
        }

        public DateTime NotBefore
        {
            get { return notBefore; }
        }

        public DateTime NotAfter
        {
            get { return notAfter; }
        }

        public List<string> MessageImprintAlgorithmConstraints
        {
            get { return messageImprintAlgorithmConstraints; }
        }

        public string DefaultTimeStampDigestAlg
        {
            get { return defaultTimeStampDigestAlg; }
        }
    }
}
