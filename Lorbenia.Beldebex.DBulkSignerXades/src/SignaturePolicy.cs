/*
 * Holds the parameters of a signature policy and of its algorithm limits as read-only data filled
 * by constructors. SignaturePolicy groups an identifier, digest values keyed by string, a validity
 * window, a signing-time flag, per-key algorithm constraints and a default digest algorithm.
 * AlgAndLength pairs an algorithm name with an optional minimum key length.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using Lorbenia.Beldebex.DSignerSvrXades;

namespace Lorbenia.Beldebex.DBulkSignerXades
{
    /// <summary>
    /// Trieda popisujuca policy
    /// </summary>
    class SignaturePolicy
    {
        private string spIdentifier = "";
        /// <summary>
        /// Stored as the reference the caller passed, so later changes to that dictionary are
        /// visible through SPDigestValues.
        /// </summary>
        private Dictionary<string, string> spDigestValues;
        private List<CertificateRule> spRules = new List<CertificateRule>();
        private DateTime spNotBefore;
        private DateTime spNotAfter;
        private bool spSigningTime;
        /// <summary>
        /// Also stored by reference. Each value is an AlgAndLength whose MinKeyLength stays
        /// settable after construction.
        /// </summary>
        private Dictionary<string, AlgAndLength> spSignerAlgorithmConstraints;
        private string spDefaultDigestAlg = "";

        /// <summary>
        /// The constructor does no validation. Null dictionaries or strings are kept as given, and
        /// spRules keeps its empty list.
        /// </summary>
        public SignaturePolicy(string spIdentifier, Dictionary<string, string> spDigestValues, DateTime spNotBefore, DateTime spNotAfter, bool signingTime, Dictionary<string, AlgAndLength> spSignerAlgorithmConstraints, string spDefaultDigestAlg)
        {
            this.spIdentifier = spIdentifier;
            this.spDigestValues = spDigestValues;
            this.spNotBefore = spNotBefore;
            this.spNotAfter = spNotAfter;
            this.spSigningTime = signingTime;
            this.spSignerAlgorithmConstraints = spSignerAlgorithmConstraints;
            this.spDefaultDigestAlg = spDefaultDigestAlg;
        }

        public string SPIdentifier
        {
            get { return spIdentifier; }
        }

        public Dictionary<string, string> SPDigestValues
        {
            get { return spDigestValues; }
        }

        public DateTime SPNotBefore
        {
            get { return spNotBefore; }
        }

        public DateTime SPNotAfter
        {
            get { return spNotAfter; }
        }

        public bool SPSigningTime
        {
            get { return spSigningTime; }
        }

        public string SPDefaultDigestAlg
        {
            get { return spDefaultDigestAlg; }
        }

        public Dictionary<string, AlgAndLength> SPSignerAlgorithmConstraints
        {
            get { return spSignerAlgorithmConstraints; }
        }
    }

    /// <summary>
    /// Algorithm name with an optional minimum key length. The name is fixed after construction,
    /// while the length can still be set.
    /// </summary>
    class AlgAndLength
    {
        private string algorithm;
        private int? minKeyLength;

        public string Algorithm
        {
            get { return algorithm; }
        }

        public int? MinKeyLength
        {
            get { return minKeyLength; }
            set { minKeyLength = value; }
        }

        public AlgAndLength(string algorithm)
        {
            this.algorithm = algorithm;
            // A null MinKeyLength means no minimum was given, which is different from a minimum of
            // 0.
            this.minKeyLength = null;
        }

        public AlgAndLength(string algorithm, int minKeyLength)
        {
            this.algorithm = algorithm;
            this.minKeyLength = minKeyLength;
        }
    }
}
