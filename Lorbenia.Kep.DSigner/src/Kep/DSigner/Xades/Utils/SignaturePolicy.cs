using System;
using System.Collections.Generic;

namespace Lorbenia.Kep.DSigner.Xades.Utils
{
    /// <summary>
    /// Trieda popisujuca policy
    /// </summary>
    internal class SignaturePolicy
    {
        private string spIdentifier = "";
        private Dictionary<string, string> spDigestValues;
        private DateTime spNotBefore;
        private DateTime spNotAfter;
        private bool spSigningTime;
        private Dictionary<string, AlgAndLength> spSignerAlgorithmConstraints;
        private string spDefaultDigestAlg = "";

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

        public string SPIdentifier { get { return spIdentifier; } }
        public Dictionary<string, string> SPDigestValues { get { return spDigestValues; } }
        public DateTime SPNotBefore { get { return spNotBefore; } }
        public DateTime SPNotAfter { get { return spNotAfter; } }
        public bool SPSigningTime { get { return spSigningTime; } }
        public string SPDefaultDigestAlg { get { return spDefaultDigestAlg; } }
        public Dictionary<string, AlgAndLength> SPSignerAlgorithmConstraints { get { return spSignerAlgorithmConstraints; } }
    }

    /// <summary>
    /// Algorithm name with an optional minimum key length; null means no length was specified.
    /// </summary>
    internal class AlgAndLength
    {
        private string algorithm;
        private int? minKeyLength;

        public AlgAndLength(string algorithm)
        {
            this.algorithm = algorithm;
        }

        public AlgAndLength(string algorithm, int minKeyLength)
        {
            this.algorithm = algorithm;
            this.minKeyLength = minKeyLength;
        }

        public string Algorithm { get { return algorithm; } }
        public int? MinKeyLength { get { return minKeyLength; } }
    }
}
